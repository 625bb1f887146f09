// Stand-in for UnityEngine.SocialPlatforms and UnityEngine.Advertisements, which src/ only imports.
namespace UnityEngine.SocialPlatforms
{
	public static class Social { }
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isSupported => false;
	}
}
