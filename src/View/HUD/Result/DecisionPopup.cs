/*
 * Shows a header and description, then hides itself on the first button press and completes the
 * task that Show returned with that choice. Show fills the texts and makes a fresh completion
 * source for each request, so every call gets its own task; the button callbacks, wired once in
 * Start, both lead to Decide.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Result
{
    /// <summary>
    /// Asks the player to confirm: the task ends with true on confirm and false on cancel
    /// </summary>
    public class DecisionPopup : MB
    {
        [SerializeField] TMP_Text header;
        [SerializeField] TMP_Text desc;
        [SerializeField] Button confirmButton;
        [SerializeField] Button cancelButton;

        UniTaskCompletionSource<bool> decision;

        void Start()
        {
            confirmButton.AddCallback(() => Decide(true));
            cancelButton.AddCallback(() => Decide(false));
        }

        public UniTask<bool> Show(string header, string desc)
        {
            this.header.text = header;
            this.desc.text = desc;
            decision = new UniTaskCompletionSource<bool>();
            SetActive(true);
            return decision.Task;
        }

        void Decide(bool confirmed)
        {
            SetActive(false);
            // TrySetResult rather than SetResult, so a second decision on a task that is already
            // completed is ignored instead of throwing.
            decision.TrySetResult(confirmed);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(header, out header, "Header");
            this.EnsureComponent(desc, out desc, "Desc");
            this.EnsureComponent(confirmButton, out confirmButton, "ConfirmButton");
            this.EnsureComponent(cancelButton, out cancelButton, "CancelButton");
            SetActive(false);
        }
    }
}
