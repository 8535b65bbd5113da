/*
 * Shows the player's rage as a row of spheres that fill one after another. Start subscribes to the
 * current player's rage holder, and every change redraws all items through Show. Nothing is drawn
 * until the first change arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRageDisplayer : MonoBehaviour
{
    [System.Serializable]
    public struct RageItem
    {
        public Image rageSphere;
        public Animator animator;
        public Image flame;
    }

    public bool invisible;
    public RageItem[] rageItems;

    private RageHolder _rage;
    private float _ragePerItem;

    /// <summary>
    /// Deactivating here happens before Start, and Start does not run on an inactive object, so an
    /// invisible displayer never subscribes.
    /// </summary>
    public void Awake()
    {
        if (invisible)
        {
            gameObject.SetActive(false);
        }
    }

	public void Start()
    {
        _rage = Player.Current.rageHolder;
        _rage.onRageChanged.AddListener(OnRageChanged);

        for (int i = 0; i < rageItems.Length; ++i)
        {
            rageItems[i].animator.SetBool("pulse", true);
        }

        // Each item stands for an equal share of the maximum rage, and Show measures rage in these
        // shares.
        _ragePerItem = _rage.maxRage / rageItems.Length;
    }

    private void OnRageChanged(float rage)
    {
        Show(rage);
    }

    /// <summary>
    /// With a max of 100 and 4 items, each share is 25. Rage 60 gives count 2: items 0 and 1 are
    /// full with animators on, item 2 scales to (60 - 50) / 25 = 0.4, and item 3 scales to 0.
    /// Flames and pulse are on only for items 0 and 1.
    /// </summary>
    private void Show(float rage)
    {
        int count = Mathf.FloorToInt(rage / _ragePerItem);

        for (int i = 0; i < rageItems.Length; ++i)
        {
            if (rage >= _ragePerItem * (i + 1))
            {
                rageItems[i].animator.enabled = true;
                rageItems[i].rageSphere.rectTransform.localScale = Vector3.one;
            }
            else if (rage < (_ragePerItem * (i + 1)) && rage >= _ragePerItem * i)
            {
                rageItems[i].animator.enabled = false;
                float scale = (rage - (_ragePerItem * i))/_ragePerItem;
                rageItems[i].rageSphere.rectTransform.localScale = new Vector3(scale, scale, scale);
            }
            else
            {
                rageItems[i].animator.enabled = false;
                rageItems[i].rageSphere.rectTransform.localScale = Vector3.zero;
            }

            bool activate = i < count;
            rageItems[i].flame.enabled = activate;
            
            if (rageItems[i].animator.isInitialized)
            {
                rageItems[i].animator.SetBool("pulse", activate);
            }
        }
    }

    /// <summary>
    /// The null check covers objects whose Start never ran, such as invisible ones.
    /// </summary>
    public void OnDestroy()
    {
        if (_rage != null)
        {
            _rage.onRageChanged.RemoveListener(OnRageChanged);
        }
    }
}
