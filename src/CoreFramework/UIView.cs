using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CoreFramework
{
    /// <summary>
    /// Base of the UI scripts: Unity's life-cycle messages as protected virtual methods.
    /// </summary>
    public class ViewBase : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }

    /// <summary>
    /// A view: Show and Hide switch its content (the view's own object when it has none). isShow is
    /// whether the content is showing. Message listeners added through the view are remembered so
    /// that RemoveAllListeners removes this view's own.
    /// </summary>
    public class UIView : ViewBase
    {
        public GameObject content;
        readonly List<KeyValuePair<Type, Delegate>> listeners = new List<KeyValuePair<Type, Delegate>>();

        public bool isShow
        {
            get { return content != null && content.activeSelf; }
        }

        public virtual void Show()
        {
            (content != null ? content : gameObject).SetActive(true);
        }

        public virtual void Hide()
        {
            (content != null ? content : gameObject).SetActive(false);
        }

        public virtual void InitUi()
        {
        }

        public virtual void UpdateView(object data)
        {
        }

        public void AddListener<T>(Action<T> listener) where T : TMessage
        {
            TMessage.AddListener(listener);
            listeners.Add(new KeyValuePair<Type, Delegate>(typeof(T), listener));
        }

        public void RemoveListener<T>(Action<T> listener) where T : TMessage
        {
            TMessage.RemoveListener(listener);
            listeners.Remove(new KeyValuePair<Type, Delegate>(typeof(T), listener));
        }

        public void RemoveAllListeners<T>() where T : TMessage
        {
            foreach (var pair in listeners.Where(p => p.Key == typeof(T)).ToList())
            {
                RemoveListener((Action<T>)pair.Value);
            }
        }

        /// <summary>
        /// A view without that button (a null field) is skipped.
        /// </summary>
        public void AddButtonListener(Button button, UnityAction action)
        {
            if (button != null)
            {
                button.onClick.AddListener(action);
            }
        }

        public void RemoveButtonListener(Button button, UnityAction action)
        {
            if (button != null)
            {
                button.onClick.RemoveListener(action);
            }
        }

        public void SetSprite(Image image, string spriteName)
        {
            image.sprite = MonoSingleton<SpriteFactory>.Instance.GetSpriteByName(spriteName);
        }

        /// <summary>
        /// The first T on this object or below it, inactive ones included.
        /// </summary>
        public T GetFirstComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>(true).FirstOrDefault();
        }

        /// <summary>
        /// Puts item under parent at the parent's origin, unrotated and unscaled.
        /// </summary>
        public void SetTransformZero(GameObject item, GameObject parent)
        {
            item.transform.SetParent(parent.transform, false);
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// A view with one instance: the scene's, found on first use unless a subclass sets _instance.
    /// </summary>
    public class UIViewSingleton<T> : UIView where T : UIViewSingleton<T>
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
        }
    }

    /// <summary>
    /// Holds the views that ViewManager switches between.
    /// </summary>
    public class UIViewCollection : ViewBase
    {
        public List<UIView> _Collection = new List<UIView>();

        /// <summary>
        /// Hides every other showing view, then shows the one at index.
        /// </summary>
        public void ShowOneView(int index)
        {
            for (int i = 0; i < _Collection.Count; i++)
            {
                if (i != index && _Collection[i] != null && _Collection[i].isShow)
                {
                    _Collection[i].Hide();
                }
            }
            _Collection[index].Show();
        }
    }
}
