/*
 * Filters a list handed in through SetUp against the text typed into a TMP input field and passes
 * the matching elements to a result callback. A search runs only when editing ends or the clear
 * button is pressed. Both paths store the lower-cased text as the query and call Refresh, which
 * filters the whole source sequence again each time. Subclasses supply only the name and
 * description strings that are matched. SetUp must run before any search or Refresh, because list
 * and resultCallback are read without checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI
{
    public abstract class BaseSearchBar<T> : MB
    {
        [Header("Settings")]
        [SerializeField]
        bool searchByName = true;

        [SerializeField]
        bool searchByDescription = true;

        [SerializeField]
        TMP_InputField inputField;

        [SerializeField]
        Button clearButton;

        /// <summary>
        /// Holds the last searched text in lower case; it starts null, so the first end of editing
        /// always runs a search.
        /// </summary>
        string query;
        IEnumerable<T> list;
        Action<List<T>> resultCallback;

        protected abstract string GetDisplayName(T element);
        protected abstract string GetDescription(T element);

        void Start()
        {
            PrepareForInput();
            StartButtons();
        }

        void StartButtons()
        {
            clearButton.AddCallback(OnClearButtonClicked);
        }

        void PrepareForInput()
        {
            inputField.onEndEdit.AddListener(OnInputChanged);
        }

        public void SetUp(IEnumerable<T> list, Action<List<T>> resultCallback)
        {
            this.list = list;
            this.resultCallback = resultCallback;
        }

        void OnInputChanged(string text)
        {
            // Dont search same query twice
            if (query == text.ToLower()) {
                return;
            }

            ExecuteNewQuerry(text);
        }

        void ExecuteNewQuerry(string text)
        {
            query = text.ToLower();
            Refresh();
        }

        /// <summary>
        /// Re-runs the stored query over the whole source list and hands a new list to the
        /// callback, so outside code can refresh results after the source changes.
        /// </summary>
        public void Refresh() => resultCallback.Invoke(GetQuery());

        List<T> GetQuery() => list.Where(Match).ToList();

        /// <summary>
        /// An element passes when any enabled field matches; with both flags off nothing passes,
        /// whatever the query.
        /// </summary>
        bool Match(T element) => (searchByName && ContentMatch(GetDisplayName(element)))
            || (searchByDescription && ContentMatch(GetDescription(element)));

        bool ContentMatch(string displayName)
        {
            // When IsNone holds for the query, every field matches regardless of its content.
            if (query.IsNone()) {
                return true;
            }

            // Matching works both ways: the field containing the query, or the query containing
            // the field. Query "iron ore" matches a field "Iron Ore Mine" and also a field "Ore".
            return ContainsOrdinal(displayName, query)
                || ContainsOrdinal(query, displayName);
        }

        bool ContainsOrdinal(string source, string toCheck)
        {
            // A null toCheck gives false, and a null source makes the lifted comparison false, so
            // null fields never match. Case is ignored here.
            return toCheck != null && source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        void OnClearButtonClicked()
        {
            // SetTextWithoutNotify keeps the field's listeners from firing; ExecuteNewQuerry then
            // searches the empty text directly and skips the repeat check, so clearing always
            // refreshes.
            inputField.SetTextWithoutNotify("");
            ExecuteNewQuerry(inputField.text);
        }

        public void ResetSearch() => OnClearButtonClicked();

        void EditorSetUp()
        {
            this.EnsureComponent(inputField, out inputField, "InputField");
            this.EnsureComponent(clearButton, out clearButton, "InputField/ClearButton");
        }
    }
}
