/*
 * Lets the player page through the character skins they have unlocked, preview each on a Spine
 * skeleton, and equip one. Awake builds the unlocked list from the skeleton data: "normal" always,
 * then "halloween" and "noel" once every bonus level of that event is completed. Show selects the
 * equipped skin and calls Refresh, which clamps the index, toggles the arrows and redraws the
 * name, its colour and the skeleton. Select equips through InventoryManager, then returns to the
 * inventory after a short delay.
 */
using System;
using System.Collections.Generic;
using MainMenu;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SkinsDisplayer : MonoBehaviour
{
	[SerializeField]
	private float m_BackDelayAfterBuy = 2f;

	[SerializeField]
	private PopupBackgroundFilter m_PopupBackgroundFilter;

	[SerializeField]
	private SkeletonGraphic m_SkeletonGraphic;

	[SerializeField]
	private SkeletonDataAsset m_SkeletonDataAsset;

	[SerializeField]
	private Animator m_Animator;

	[Header("BackBehaviour")]
	[SerializeField]
	private InventoryDisplayer m_InventoryDisplayer;

	[Header("SkinDisplay")]
	[SerializeField]
	private LocalizedText m_SkinName;

	[SerializeField]
	private string m_LocPrefix = "skin_";

	[SerializeField]
	private Color m_EquippedTextColor;

	[Header("Buttons")]
	[SerializeField]
	private Button m_LeftArrowButton;

	[SerializeField]
	private Button m_RightArrowButton;

	[SerializeField]
	private Button m_SelectButton;

	[SerializeField]
	private Button m_BackButton;

	private int m_CurrentSkinIndex;

	private List<Skin> m_UnlockedSkins = new List<Skin>();

	private Skin m_DisplayedSkin;

	public void Awake()
	{
		if (m_InventoryDisplayer == null)
		{
			m_InventoryDisplayer = FindObjectOfType<InventoryDisplayer>();
		}
		SetupUnlockedSkins();
	}

	private void SetupUnlockedSkins()
	{
		m_UnlockedSkins.Clear();
		ExposedList<Skin> skins = m_SkeletonDataAsset.GetSkeletonData(overrideExisting: false).Skins;
		// The list order is fixed as normal, then halloween, then noel, and arrow navigation
		// follows it.
		m_UnlockedSkins.Add(skins.Find((Skin x) => x.Name == "normal"));
		if (IsHalloweenSkinUnlocked())
		{
			m_UnlockedSkins.Add(skins.Find((Skin x) => x.Name == "halloween"));
		}
		if (IsChristmasSkinUnlocked())
		{
			m_UnlockedSkins.Add(skins.Find((Skin x) => x.Name == "noel"));
		}
	}

	public void Start()
	{
		m_LeftArrowButton.onClick.AddListener(OnLeftArrowClicked);
		m_RightArrowButton.onClick.AddListener(OnRightArrowClicked);
		m_SelectButton.onClick.AddListener(OnSelectClicked);
		m_BackButton.onClick.AddListener(OnBackButtonClicked);
	}

	private void Refresh()
	{
		if (m_UnlockedSkins.Count == 0)
		{
			SetupUnlockedSkins();
		}
		// Keeps the index inside the list after an arrow press; with two skins, index 2 is clamped
		// back to 1.
		m_CurrentSkinIndex = Mathf.Clamp(m_CurrentSkinIndex, 0, m_UnlockedSkins.Count - 1);
		RefreshNavigationButtons();
		if (m_UnlockedSkins.Count > 0)
		{
			m_DisplayedSkin = m_UnlockedSkins[m_CurrentSkinIndex];
			RefreshTextColor();
			DisplayCurrentSkin();
		}
	}

	private void RefreshTextColor()
	{
		bool isEquipped = m_DisplayedSkin.Name == InventoryManager.instance.EquippedSkinName;
		m_SkinName.Text.color = (isEquipped ? m_EquippedTextColor : Color.white);
	}

	private void RefreshNavigationButtons()
	{
		// Each arrow hides at its end of the list: with two skins at index 0, only the right arrow
		// shows.
		m_LeftArrowButton.gameObject.SetActive(m_CurrentSkinIndex > 0);
		m_RightArrowButton.gameObject.SetActive(m_CurrentSkinIndex < m_UnlockedSkins.Count - 1);
	}

	private void DisplayCurrentSkin()
	{
		m_SkinName.Set(m_LocPrefix + m_DisplayedSkin.Name, m_DisplayedSkin.Name);
		// Skeleton can be null before the SkeletonGraphic has built it; in that case only the name
		// is updated.
		if (m_SkeletonGraphic.Skeleton != null)
		{
			m_SkeletonGraphic.Skeleton.SetSkin(m_UnlockedSkins[m_CurrentSkinIndex]);
		}
	}

	public void OnLeftArrowClicked()
	{
		m_CurrentSkinIndex--;
		Refresh();
	}

	public void OnRightArrowClicked()
	{
		m_CurrentSkinIndex++;
		Refresh();
	}

	private void OnBackButtonClicked()
	{
		Hide();
		m_InventoryDisplayer.Show();
	}

	private void OnSelectClicked()
	{
		Skin skin = m_UnlockedSkins[m_CurrentSkinIndex];
		InventoryManager.instance.EquipSkin(skin.Name);
		RefreshTextColor();
		// Invoke by name runs the private back handler 0.2 seconds later, so the recoloured name
		// stays visible briefly before the panel hides and the inventory shows.
		Invoke("OnBackButtonClicked", 0.2f);
	}

	public bool IsHalloweenSkinUnlocked()
	{
		// The comparison is >=, so an event with no bonus levels counts as completed and its skin
		// unlocks at once.
		return DataManager.GetCompletedHalloweenBonusLevels() >= LevelManager.Instance.bonusLevelsHalloween.Count;
	}

	public bool IsChristmasSkinUnlocked()
	{
		return DataManager.GetCompletedChristmasBonusLevels() >= LevelManager.Instance.bonusLevelChristmas.Count;
	}

	public void Show()
	{
		SelectEquippedSkin();
		Refresh();
		m_Animator.SetTrigger("In");
	}

	private void SelectEquippedSkin()
	{
		// Falls back to index 0, the normal skin, when the equipped skin is not in the unlocked
		// list.
		m_CurrentSkinIndex = 0;
		string equippedSkinName = InventoryManager.instance.EquippedSkinName;
		for (int i = 0; i < m_UnlockedSkins.Count; i++)
		{
			if (m_UnlockedSkins[i].Name == equippedSkinName)
			{
				m_CurrentSkinIndex = i;
				break;
			}
		}
	}

	private void Hide()
	{
		m_Animator.SetTrigger("Out");
	}

	public void Close()
	{
		// Unlike the back button, closing also hides the popup background and does not reopen the
		// inventory.
		m_PopupBackgroundFilter.Hide();
		Hide();
	}
}
