/*
 * Carries one settable object payload for events raised through LCommonEventHandler.
 */
namespace LNInterface
{
    public class LEventArgs : System.EventArgs
    {
        public LEventArgs(object argument) { Argument = argument; }
        public object Argument { get; set; }
    }
}
