/*
 * Opens the game's dialogs. Named dialogs are shown through the controller cached in Awake, and
 * three of them log an analytics event carrying the caller's source string. The ShowDialog
 * overloads build on DialogBuilder, which wraps the single shared CustomDialog: every new builder
 * clears it, fills header, description, buttons and handlers, activates the dialog controller if
 * needed, and shows it. Because one instance is reused, a second ShowDialog call overwrites
 * whatever the first one set.
 */
using UnityEngine;


public class DialogManager : Singleton<DialogManager> {

    public DialogController dialogController;


    /// <summary>
    /// Requires GUIManager and its controller to be initialised before this Awake runs.
    /// </summary>
    void Awake() {
        dialogController = GUIManager.Inst.controller.dialogController;
    }

    public void ShowRateUsDialog( string src ) {
        // The three string arguments resolve to the params overload, sending one pair {src: src}.
        AnalyticsManager.Inst.LogEvent( "Dialog_RateUs_Show", "src", src );
        dialogController.rateUsDialog.Show();
    }

    public void ShowGameHelpDialog( string src ) {
        AnalyticsManager.Inst.LogEvent( "Dialog_GameHelp_Show", "src", src );
        dialogController.gameHelpDialog.Show();
    }

    public void ShowMoreGamesDialog( string src ) {
        AnalyticsManager.Inst.LogEvent( "Dialog_MoreGames_Show", "src", src );
        dialogController.moreGamesDialog.Show();
    }

    public void ShowSettingsDialog() {
        dialogController.settingsDialog.Show();
    }

    public void ShowExitDialog() {
        dialogController.exitDialog.Show();
    }

    /// <summary>
    /// Both one-button overloads set the button count explicitly; the overloads taking handlers
    /// leave the count as Clear set it.
    /// </summary>
    public CustomDialog ShowDialog( string header ) {
        return new DialogBuilder()
            .SetButtonsCount( 1 ).SetHeader( header ).Show();
    }

    public CustomDialog ShowDialog( string header, string desc ) {
        return new DialogBuilder()
            .SetButtonsCount( 1 ).SetHeader( header ).SetDesc( desc ).Show();
    }

    public CustomDialog ShowDialog( string header, string desc, 
        CustomDialog.ButtonEventsDelegate button1Event ) {

        return new DialogBuilder()
            .SetHeader( header ).SetDesc( desc ).AddButton1Event( button1Event ).Show();
    }
    public CustomDialog ShowDialog( string header, string desc, 
        CustomDialog.ButtonEventsDelegate button1Event, CustomDialog.ButtonEventsDelegate button2Event ) {
        // Passes null texts so the forwarding overload skips SetButton text calls and the cleared
        // dialog keeps its default labels.
        return ShowDialog( header, desc, null, button1Event, null, button2Event );
    }

    public CustomDialog ShowDialog( string header, string desc, string button1Text,
        CustomDialog.ButtonEventsDelegate button1Event, string button2Text = null, 
        CustomDialog.ButtonEventsDelegate button2Event = null ) {

        DialogBuilder builder = new DialogBuilder().SetHeader( header ).SetDesc( desc );

        // Each null argument is skipped, leaving that part of the dialog as Clear left it.
        if( button1Text != null ) { builder.SetButton1Text( button1Text ); }
        if( button1Event != null ) { builder.AddButton1Event( button1Event ); }
        if( button2Text != null ) { builder.SetButton2Text( button2Text ); }
        if( button2Event != null ) { builder.AddButton2Event( button2Event ); }

        return builder.Show();
    }


    /// <summary>
    /// Every setter forwards to the shared CustomDialog and returns the builder, so calls chain and
    /// end with Show.
    /// </summary>
    public class DialogBuilder {

        private CustomDialog customDialog;


        public DialogBuilder() {
            customDialog = GUIManager.Inst.controller.dialogController.customDialog;
            // Clearing here resets the shared dialog even if it is currently open, so constructing
            // a builder discards earlier content and handlers.
            customDialog.Clear();
        }

        public DialogBuilder SetHeader( string value ) {
            customDialog.SetHederText( value );
            return this;
        }

        public DialogBuilder SetDesc( string value ) {
            customDialog.SetDescText( value );
            return this;
        }

        public DialogBuilder SetButtonsCount( int count ) {
            customDialog.SetButtonsCount( count );
            return this;
        }
        public DialogBuilder SetButton1Text( string value ) {
            customDialog.SetButton1Text( value );
            return this;
        }

        public DialogBuilder SetButton2Text( string value ) {
            customDialog.SetButton2Text( value );
            return this;
        }

        public DialogBuilder AddButton1Event( CustomDialog.ButtonEventsDelegate buttonEvent ) {
            customDialog.AddButton1Event( buttonEvent );
            return this;
        }

        public DialogBuilder AddButton2Event( CustomDialog.ButtonEventsDelegate buttonEvent ) {
            customDialog.AddButton2Event( buttonEvent );
            return this;
        }

        public CustomDialog Show() {
            // The parent controller object is activated first, so the dialog can appear even when
            // the controller was hidden.
            if( !GUIManager.Inst.controller.dialogController.gameObject.activeSelf ) {
                GUIManager.Inst.controller.dialogController.gameObject.SetActive( true );
            }
            customDialog.Show();
            // Returns the shared instance, so callers holding it see later dialogs' contents too.
            return customDialog;
        }

    }


}
