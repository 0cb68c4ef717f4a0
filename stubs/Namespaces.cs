// Stand-ins for outside namespaces that src/ names in using lines but takes nothing from:
// DOTween, PureMVC and Amplify Motion. Each needs only to exist.
namespace DG.Tweening
{
    internal class Namespace
    {
    }
}

namespace puremvc.patterns.mediator
{
    internal class Namespace
    {
    }
}

namespace AmplifyMotion
{
    internal class Namespace
    {
    }
}
