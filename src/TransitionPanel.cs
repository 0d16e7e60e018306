using UnityEngine;

/// <summary>
/// The fade shown while the screens change.
/// </summary>
public class TransitionPanel : MonoBehaviour
{
    public void forceEndTransition()
    {
        gameObject.SetActive(false);
    }
}
