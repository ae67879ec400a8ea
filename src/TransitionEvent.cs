/*
 * Defines the handler signature: a sender object plus TransEventArgs.
 */
namespace IXVEVO.CUE.Gallery.InstantShare
{
    public delegate void TransitionEvent(object o, TransEventArgs e);
}
