/*
 * Shows an error popup whose header and description keys depend on the mode: Validation has its
 * own pair, and every other mode shares the general pair. One button requests a new game and loads
 * the world map. The other loads the menu. Both hide the popup.
 */
using Cysharp.Threading.Tasks;
using Rendania.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Controller {

public class ErrorPopup : MB {

    [SerializeField] Button newGameButton;
    [SerializeField] Button menuButton;
    [SerializeField] TMP_Text header;
    [SerializeField] TMP_Text desc;
    

    void Start() {

        StartButtons();

    }
    
    
    void StartButtons() {

        newGameButton.onClick.AddListener(NewGameButtonClicked);
        menuButton.onClick.AddListener(ExitButtonClicked);
        
    }


    ErrorPopupMode mode;
    
    public void Show(ErrorPopupMode mode) {

        // The mode must be stored before SetUpTexts, because both key getters read this field.
        this.mode = mode;

        SetUpTexts();
        SetActive(true);

    }


    void SetUpTexts() {
        header.text = GetText(GetHeaderKey());
        desc.text = GetText(GetDescKey());
    }


    string GetDescKey() {

        if (mode == ErrorPopupMode.Validation) { return "GameUI_ErrorPopup_ValidationRequired_Description"; }

        return "GameUI_ErrorPopup_Description";

    }


    string GetHeaderKey() {

        if (mode == ErrorPopupMode.Validation) { return "GameUI_ErrorPopup_ValidationRequired_Header"; }

        return "GameUI_ErrorPopup_Header";

    }


    void NewGameButtonClicked() {
        MB.GameSaveService.RequestNewGame();
        // Forget starts the load without awaiting it, so Hide runs straight away.
        MB.Controller.LoadWorldMap().Forget();
        Hide();
    }


    void ExitButtonClicked() {
        MB.Controller.LoadMenu().Forget();
        Hide();
    }


    void Hide() {
        SetActive(false);
    }


    /// <summary>
    /// Each call passes the current reference with a child path under Content, where the component
    /// is expected.
    /// </summary>
    void EditorSetUp() {

        this.EnsureComponent(newGameButton, out newGameButton, "Content/NewGameButton");
        this.EnsureComponent(menuButton, out menuButton, "Content/MenuButton");
        this.EnsureComponent(header, out header, "Content/Header");
        this.EnsureComponent(desc, out desc, "Content/Desc");


    }
    
    
}

}
