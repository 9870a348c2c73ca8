// Stand-in for namespaces that src/ only imports (ArabicSupport, SmartLocalization,
// UnityEngine.SocialPlatforms): one placeholder type each, so the `using` lines compile.
namespace ArabicSupport { internal static class Placeholder { } }
namespace SmartLocalization { internal static class Placeholder { } }
namespace UnityEngine.SocialPlatforms { internal static class Placeholder { } }
