// Stand-in for the SlugBase library: features read from the characters' JSON files in slugbase/ beside the program.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace SlugBase.Features
{
	public static class FeatureTypes
	{
		public static PlayerFeature<float> PlayerFloat(string id) => new(id);
		public static PlayerFeature<bool> PlayerBool(string id) => new(id);
		public static GameFeature<float> GameFloat(string id) => new(id);
		public static GameFeature<bool> GameBool(string id) => new(id);
	}

	public abstract class Feature<T>(string id)
	{
		static readonly JsonElement[] characters = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "slugbase"), "*.json")
			.Select(file => JsonDocument.Parse(File.ReadAllText(file)).RootElement).ToArray();

		// The character whose "id" is that name gives its "features" entry under this feature's id.
		protected bool TryGet(SlugcatStats.Name name, out T value)
		{
			value = default;
			foreach (var character in characters.Where(character => character.GetProperty("id").GetString() == name?.value))
			{
				if (character.GetProperty("features").TryGetProperty(id, out var entry))
				{
					value = entry.Deserialize<T>();
					return true;
				}
			}
			return false;
		}
	}

	public class PlayerFeature<T>(string id) : Feature<T>(id)
	{
		public bool TryGet(Player player, out T value) => TryGet(player.SlugCatClass, out value);
	}

	public class GameFeature<T>(string id) : Feature<T>(id)
	{
		public bool TryGet(RainWorldGame game, out T value) => TryGet(game.StoryCharacter, out value);
	}
}
