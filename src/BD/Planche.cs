using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BD
{
    /// <summary>
    /// The end-of-level comic: shows its pages one at a time from the first, the next button
    /// turning the page; leaving the last page raises OnEnd.
    /// </summary>
    public class Planche : MonoBehaviour
    {
        public List<GameObject> pages;
        public Button nextButton;

        public event Action OnEnd;

        private int m_PageIndex;

        private void Awake()
        {
            nextButton.onClick.AddListener(OnNextClicked);
        }

        private void OnEnable()
        {
            ShowPage(0);
        }

        private void OnNextClicked()
        {
            if (m_PageIndex + 1 < pages.Count)
            {
                ShowPage(m_PageIndex + 1);
            }
            else if (OnEnd != null)
            {
                OnEnd();
            }
        }

        private void ShowPage(int aPageIndex)
        {
            m_PageIndex = aPageIndex;
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].SetActive(i == aPageIndex);
            }
        }
    }
}
