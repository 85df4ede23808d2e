// STAND-IN: the obfuscator's runtime hook that its constructors call first. The runtime cannot be
// had; it sets up nothing this library reads, so the stand-in does nothing.
namespace eeHNtVvk9QckvG9S2DK
{
    internal static class ComponentInitializer
    {
        internal static void Initialize()
        {
        }
    }
}
