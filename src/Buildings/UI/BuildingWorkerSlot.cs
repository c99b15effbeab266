using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// One workplace of a building: the name of its worker, none where it is free; a click calls back
    /// </summary>
    public class BuildingWorkerSlot : MB
    {
        [SerializeField] Button button;
        [SerializeField] TMP_Text nameText;

        Action onClick;

        void Start() => button.AddCallback(() => onClick());

        public void SetUp(string workerName, Action onClick)
        {
            nameText.text = workerName;
            this.onClick = onClick;
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(nameText, out nameText, "Name");
        }
    }
}
