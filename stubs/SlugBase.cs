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

	static class Characters
	{
		// Read once for every feature, whatever its value type.
		public static readonly JsonElement[] All = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "slugbase"), "*.json")
			.Select(file => JsonDocument.Parse(File.ReadAllText(file)).RootElement).ToArray();
	}

	public abstract class Feature<T>(string id)
	{
		// The character whose "id" is that name gives its "features" entry under this feature's id.
		protected bool TryGet(SlugcatStats.Name name, out T value)
		{
			value = default;
			foreach (var character in Characters.All.Where(character => character.GetProperty("id").GetString() == name?.value))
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
