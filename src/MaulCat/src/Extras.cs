using System;

namespace SlugTemplate;

static class Extras
{
	// Runs the game's own OnModsInit, then loads the mod's resources.
	public static On.RainWorld.hook_OnModsInit WrapInit(Action<RainWorld> loadResources)
	{
		return (orig, self) =>
		{
			orig(self);
			loadResources(self);
		};
	}
}
