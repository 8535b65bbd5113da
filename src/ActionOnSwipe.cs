/*
 * Turns a swipe on the linked SwipeGesture into an action. Each move and end update is checked
 * against a minimum distance in inches. A passing swipe is consumed on the gesture and then handed
 * to the virtual OnSwipeConsumed hook for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionOnSwipe : MonoBehaviour
{
    [SerializeField] private SwipeGesture m_SwipeGesture;
    [Header("Swipe Gesture config")]
    [SerializeField] private Vector2 m_RequiredDeltaInches;
    
    public void Awake()
    {
        m_SwipeGesture.OnSwipeMoved += OnSwipeUpdate;
        m_SwipeGesture.OnSwipeEnd += OnSwipeUpdate;
    }

    private void OnDestroy()
    {
        m_SwipeGesture.OnSwipeMoved -= OnSwipeUpdate;
        m_SwipeGesture.OnSwipeEnd -= OnSwipeUpdate;
    }
    
    private void OnSwipeUpdate(SwipeGesture.SwipeData swipeData)
    {
        // Updates are ignored while time scale is exactly zero.
        if (Time.timeScale == 0f)
        {
            return;
        }

        var swipeValid = m_SwipeGesture.IsSwipeValid(m_RequiredDeltaInches.x, m_RequiredDeltaInches.y);

        if (swipeValid)
        {
            m_SwipeGesture.Consume();
            OnSwipeConsumed();
        }
    }
    
	
    protected virtual void OnSwipeConsumed()
    {
    }
}
