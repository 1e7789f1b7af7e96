// Stand-in for UnityEngine (the Unity engine): Animator and Animation; they take what is asked, nothing animates.
namespace UnityEngine
{
    /// <summary>Triggers are accepted; no state machine runs.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }
    }

    /// <summary>A legacy animation component; only enabled is used.</summary>
    public class Animation : Behaviour
    {
    }
}
