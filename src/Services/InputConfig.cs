/*
 * Builds two Unity Input System action maps in code, one for game controls and one for UI pointer
 * actions. Each action is created with AddAction under its property's name and, in most cases, one
 * default binding path. InputConfig owns one instance of each map and turns both on or off
 * together. Actions added without a path start with no binding and do not fire until a binding is
 * added to them.
 */
using UnityEngine.InputSystem;

namespace Rendania.Services
{
    // The game's input actions and their default bindings: the game's own map and the UI's map
    public class InputConfig
    {
        /// <summary>
        /// Both maps are created once with the config and live as long as it does, and the
        /// getter-only properties keep callers from swapping them.
        /// </summary>
        public GameActions Game { get; } = new GameActions();
        public UIActions UI { get; } = new UIActions();

        /// <summary>
        /// Input System actions start disabled, so no action in either map reports input until this
        /// runs.
        /// </summary>
        public void Enable()
        {
            Game.Enable();
            UI.Enable();
        }

        /// <summary>
        /// Both maps are turned off in the same order, and a later Enable turns them back on.
        /// </summary>
        public void Disable()
        {
            Game.Disable();
            UI.Disable();
        }

        /// <summary>
        /// Subclassing InputActionMap lets the constructor call AddAction on the map itself and
        /// keep each returned action in a typed property.
        /// </summary>
        public class GameActions : InputActionMap
        {
            public InputAction AnyKeyboard { get; }
            public InputAction Cancel { get; }
            public InputAction Pause { get; }
            public InputAction TimeSlower { get; }
            public InputAction TimeFaster { get; }
            public InputAction GameSpeed1 { get; }
            public InputAction GameSpeed2 { get; }
            public InputAction GameSpeed3 { get; }
            public InputAction GameSpeed4 { get; }
            public InputAction InputModifierMore { get; }
            public InputAction InputModifierAlternative { get; }
            public InputAction InputModifierControl { get; }
            public InputAction BuildingRotation { get; }
            public InputAction MoveBuilding { get; }
            public InputAction MoveToNextBuilding { get; }
            public InputAction MoveToPrevBuilding { get; }
            public InputAction MarkingTrees { get; }
            public InputAction ClearingTreesMarking { get; }
            public InputAction RemovalButton { get; }
            public InputAction ResetRecipesPopup { get; }
            public InputAction OrdersPopup { get; }
            public InputAction TradeRoutesPopup { get; }
            public InputAction TrendsPopup { get; }
            public InputAction DevSeasonRewardsButton { get; }
            public InputAction CameraForward { get; }
            public InputAction CameraBackward { get; }
            public InputAction CameraLeft { get; }
            public InputAction CameraRight { get; }
            public InputAction CameraSprint { get; }

            public GameActions()
            {
                // Actions are named with nameof, so renaming a property renames its action too,
                // and any lookup by action name has to follow. The path <Keyboard>/anyKey matches
                // a press of any keyboard key.
                AnyKeyboard = AddAction( nameof(AnyKeyboard), "<Keyboard>/anyKey" );
                Cancel = AddAction( nameof(Cancel), "<Keyboard>/escape" );
                // Default keys: space for Pause, minus and equals for the slower and faster steps,
                // and digits 1 to 4 for the four set speeds.
                Pause = AddAction( nameof(Pause), "<Keyboard>/space" );
                TimeSlower = AddAction( nameof(TimeSlower), "<Keyboard>/minus" );
                TimeFaster = AddAction( nameof(TimeFaster), "<Keyboard>/equals" );
                GameSpeed1 = AddAction( nameof(GameSpeed1), "<Keyboard>/1" );
                GameSpeed2 = AddAction( nameof(GameSpeed2), "<Keyboard>/2" );
                GameSpeed3 = AddAction( nameof(GameSpeed3), "<Keyboard>/3" );
                GameSpeed4 = AddAction( nameof(GameSpeed4), "<Keyboard>/4" );
                // leftShift is bound here and again to CameraSprint, so one press triggers both
                // actions, and code reading them has to allow for that.
                InputModifierMore = AddAction( nameof(InputModifierMore), "<Keyboard>/leftShift" );
                InputModifierAlternative = AddAction( nameof(InputModifierAlternative), "<Keyboard>/leftAlt" );
                InputModifierControl = AddAction( nameof(InputModifierControl), "<Keyboard>/leftCtrl" );
                BuildingRotation = AddAction( nameof(BuildingRotation), "<Keyboard>/r" );
                MoveBuilding = AddAction( nameof(MoveBuilding), "<Keyboard>/m" );
                MoveToNextBuilding = AddAction( nameof(MoveToNextBuilding), "<Keyboard>/e" );
                MoveToPrevBuilding = AddAction( nameof(MoveToPrevBuilding), "<Keyboard>/q" );
                MarkingTrees = AddAction( nameof(MarkingTrees), "<Keyboard>/t" );
                ClearingTreesMarking = AddAction( nameof(ClearingTreesMarking), "<Keyboard>/y" );
                RemovalButton = AddAction( nameof(RemovalButton), "<Keyboard>/delete" );
                // ResetRecipesPopup gets no default path, so it stays silent until bound.
                ResetRecipesPopup = AddAction( nameof(ResetRecipesPopup) );
                OrdersPopup = AddAction( nameof(OrdersPopup), "<Keyboard>/o" );
                TradeRoutesPopup = AddAction( nameof(TradeRoutesPopup), "<Keyboard>/g" );
                TrendsPopup = AddAction( nameof(TrendsPopup), "<Keyboard>/n" );
                // F9 is the default for DevSeasonRewardsButton, which sits in this map and is
                // enabled along with the rest.
                DevSeasonRewardsButton = AddAction( nameof(DevSeasonRewardsButton), "<Keyboard>/f9" );
                // Camera movement defaults to w, s, a and d for forward, backward, left and right.
                CameraForward = AddAction( nameof(CameraForward), "<Keyboard>/w" );
                CameraBackward = AddAction( nameof(CameraBackward), "<Keyboard>/s" );
                CameraLeft = AddAction( nameof(CameraLeft), "<Keyboard>/a" );
                CameraRight = AddAction( nameof(CameraRight), "<Keyboard>/d" );
                CameraSprint = AddAction( nameof(CameraSprint), "<Keyboard>/leftShift" );
            }
        }

        /// <summary>
        /// The UI map holds the pointer clicks and the virtual actions, and like GameActions it
        /// builds them in its constructor.
        /// </summary>
        public class UIActions : InputActionMap
        {
            public InputAction Click { get; }
            public InputAction RightClick { get; }
            public InputAction MiddleClick { get; }
            public InputAction VirtualStick { get; }
            public InputAction VirtualLMB { get; }
            public InputAction VirtualRMB { get; }
            public InputAction VirtualMMB { get; }
            public InputAction VirtualZoomIn { get; }
            public InputAction VirtualZoomOut { get; }

            public UIActions()
            {
                // Each mouse button gets its own action: left, right and middle.
                Click = AddAction( nameof(Click), "<Mouse>/leftButton" );
                RightClick = AddAction( nameof(RightClick), "<Mouse>/rightButton" );
                MiddleClick = AddAction( nameof(MiddleClick), "<Mouse>/middleButton" );
                // The six virtual actions get no binding here, so they stay silent until a binding
                // is added to them.
                VirtualStick = AddAction( nameof(VirtualStick) );
                VirtualLMB = AddAction( nameof(VirtualLMB) );
                VirtualRMB = AddAction( nameof(VirtualRMB) );
                VirtualMMB = AddAction( nameof(VirtualMMB) );
                VirtualZoomIn = AddAction( nameof(VirtualZoomIn) );
                VirtualZoomOut = AddAction( nameof(VirtualZoomOut) );
            }
        }
    }
}
