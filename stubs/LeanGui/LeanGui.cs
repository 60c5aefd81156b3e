// Stand-in for Lean GUI (namespace Lean.Gui). The game's scripts import the namespace and call
// none of its members, so it holds only its button type.
using UnityEngine.UI;

namespace Lean.Gui
{
    public class LeanButton : Selectable { }
}
