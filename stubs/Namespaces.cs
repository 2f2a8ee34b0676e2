// Stand-ins for libraries that CYVEVIACanvasStart imports and of which it calls nothing.
namespace Xefier.Threading.Async { }
namespace USCS { }
namespace UnityStandardAssets.ImageEffects { }
