// The Main scene, loaded by the splash as a child of its context: its context (named Main, so that section scenes can
// name it their parent) with the MainInstaller (settings from settings/: EnvironmentConfiguration, the duration table;
// the menu items' template), the runner of MainState, the window's minimum size, the services found in the hierarchy
// (notification endpoint manager, fallback translations), the workflows' messages, and on the canvas the views the
// installer finds: login, data consent, legal pages, navigation bar, secondary navigation, dashboard, user menu (user
// information, the app's and the product's version, languages, legal pages, log out), section switch, loading screen,
// software update, download and removal confirmations, notifications, and the workflows' continue-or-restart question,
// assessment summary and feedback dialog. Labels are localized by the keys of settings/Translations.json.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zallabex.ALRAREL.Components;
using Zallabex.ALRAREL.StyleComponents;
using Zallabex.ALRAREL.StyleSettings;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.Components;
using Zallabex.TrainingApp.UI.Feedback;
using Zallabex.TrainingApp.UI.Legal;
using Zallabex.TrainingApp.UI.Workflows;
using Zallabex.TrainingApp.Utilities;
using Zenject;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;
using static Zallabex.TrainingApp.Host.Scenes.WorkflowsScene;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class MainScene
    {
        internal const string Name = "Main";

        internal static void Build(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>().ContractNames = new[] { Name };
            var installer = new GameObject("MainInstaller").AddComponent<MainInstaller>();
            Engine.FillSerializedFields(installer.gameObject, 0);
            Set(installer, "_selectableItemTemplate", Prefab<SelectableItemView>(typeof(Toggle)));
            new GameObject("MainRunner").AddComponent<MainRunner>();
            new GameObject("Window").AddComponent<SetMinWindowSize>();
            var services = new GameObject("Services");
            services.AddComponent<SNSEndpointManager>();
            services.AddComponent<AssetTranslationRepository>();
            Engine.FillSerializedFields(services);

            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            Login(canvas);
            Consent(canvas);
            NavigationBar(canvas);
            // The bars across the top of the screen, so that the view below them takes a drag (a simulation's view camera).
            SectionParts.Anchor((RectTransform)canvas.Find("NavigationBar"), 0f, 0.92f, 1f, 1f);
            SectionParts.Anchor((RectTransform)Child<SecondaryNavigationView>(canvas, "SecondaryNavigation").transform, 0f, 0.84f, 1f, 0.92f);
            Dashboard(canvas);
            UserMenu(canvas);
            Child<SectionSwitchView>(canvas, "SectionSwitch");
            Child<LoadingScreenView>(canvas, "LoadingScreen");
            Child<SoftwareUpdateView>(canvas, "SoftwareUpdate", view =>
            {
                Set(view, "_yesButton", Button(view.transform, "Yes", "update/yes"));
                Set(view, "_noButton", Button(view.transform, "No", "update/no"));
            });
            Child<DownloadConfirmationView>(canvas, "DownloadConfirmation");
            Child<RemoveConfirmationView>(canvas, "RemoveConfirmation");
            Workflows(canvas);
            Child<Notifications>(canvas, "Notifications");
            new GameObject("EventSystem").AddComponent<EventSystem>();
        }

        // What the Workflows scene's views take from Main: the assessment's and feedback's messages (and the completion
        // state's loader, the simulation's navigation information), the continue-or-restart question, the assessment
        // summary and the feedback dialog.
        internal static void Workflows(Transform canvas)
        {
            Messages();
            Child<WorkflowProgressView>(canvas, "ContinueOrRestart");
            Child<AssessmentSummaryView>(canvas, "AssessmentSummary");
            Feedback(canvas);
        }

        // The login with the terms-of-use and data-consent toggles; its input fields need their parts filled deeper.
        private static void Login(Transform canvas) => Child<LoginView>(canvas, "Login", view =>
        {
            Set(view, "termsOfUseToggle", Child<Toggle>(view.transform, "TermsOfUse", t => Label(t.transform, "login/terms")));
            Set(view, "dataConsentToggle", Child<Toggle>(view.transform, "DataConsent", t => Label(t.transform, "login/consent")));
            Set(view, "_loginButton", Button(view.transform, "LogIn", "login/login"));
            Set(view, "_forgotPasswordLink", Button(view.transform, "ForgotPassword", "login/forgot"));
            Set(view, "_sampeleSitesButton", Button(view.transform, "SampleSites", "login/samples"));
            Engine.FillSerializedFields(view.gameObject, 6);
            foreach (var field in new[] { "_passwordField", "_passwordRepeatField" })
                Get<TextInputField>(view, field).GetComponentInChildren<InputField>().contentType = InputField.ContentType.Password;
            // The password's caption, which SwitchPasswordLabel changes to the new password's when a reset is asked for.
            var caption = view.gameObject.AddComponent<SwitchPasswordLabel>();
            Set(caption, "loginView", view);
            Set(caption, "localizedText", Label(Get<TextInputField>(view, "_passwordField").transform, "login/password"));
            Engine.FillSerializedFields(view.gameObject, 0);
            Key(caption, "_translation", "login/password/new");
        });

        // The data consent asked after the first login, and the legal pages (built from the server's, and the fixed one).
        private static void Consent(Transform canvas)
        {
            Child<DataConsentView>(canvas, "DataConsent", view =>
            {
                Set(view, "_acceptButton", Button(view.transform, "Accept", "legal/accept"));
                Set(view, "_rejectButton", Button(view.transform, "Reject", "legal/reject"));
            });
            Child<LegalPageView>(canvas, "LegalPages", view =>
            {
                Set(view, "_closeButton", Button(view.transform, "Close", "legal/close"));
                Set(view, "_acceptButton", Button(view.transform, "Accept", "legal/accept"));
                Set(view, "_rejectButton", Button(view.transform, "Reject", "legal/reject"));
                // The page tabs share their container's group, so that one is on at a time.
                var headers = Child<ToggleGroup>(view.transform, "Headers");
                Set(view, "_headerContainer", headers.GetComponent<RectTransform>());
                Set(view, "_contentContainer", Child<RectTransform>(view.transform, "Contents"));
                Set(view, "_headerTemplate", Prefab<PageTabHeaderEntry>(tab => tab.GetComponent<Toggle>().group = headers, typeof(Toggle)));
                Set(view, "_contentTemplate", Prefab<PageTabContentEntry>());
            });
            // The fixed legal page works the login's toggles: it restores them, its buttons set them, and it stores what they
            // say when the login ends.
            var login = canvas.Find("Login").GetComponent<LoginView>();
            Child<LegalPageViewHardcoded>(canvas, "LegalPagesFixed", view =>
            {
                Set(view, "termsOfUseToggle", Get<Toggle>(login, "termsOfUseToggle"));
                Set(view, "dataConsentToggle", Get<Toggle>(login, "dataConsentToggle"));
                Set(view, "_closeButton", Button(view.transform, "Close", "legal/close"));
                Set(view, "_acceptButton", Button(view.transform, "Accept", "legal/accept"));
                Set(view, "_rejectButton", Button(view.transform, "Reject", "legal/reject"));
                Set(view, "_acceptButtonTermsOfUse", Button(view.transform, "AcceptTermsOfUse", "legal/accept"));
            });
        }

        // The bar: home and the sections, the user menu's button while logged in; back to the login from the sample sites.
        private static void NavigationBar(Transform canvas) => Child<NavigationBarView>(canvas, "NavigationBar", bar =>
        {
            var items = Child<RectTransform>(bar.transform, "LoggedIn");
            Set(bar, "_loggedInItems", items.gameObject);
            foreach (var (field, name, key) in new[] { ("_homeButton", "Home", "nav/home"), ("_productsButton", "Products", "nav/products"),
                         ("_workflowsButton", "Workflows", "nav/workflows"), ("_sitePlannerButton", "SitePlanner", "nav/siteplanner"),
                         ("_technicianTrainingButton", "TechnicianTraining", "nav/techniciantraining"), ("_menuButton", "Menu", "nav/menu") })
                Set(bar, field, Button(items, name, key));
            Set(bar, "_loginBackButton", Button(bar.transform, "LoginBack", "nav/login"));
            items.gameObject.SetActive(false);
            bar.transform.Find("LoginBack").gameObject.SetActive(false);
        });

        private static void Dashboard(Transform canvas) => Child<DashboardView>(canvas, "Dashboard", view =>
        {
            foreach (var (field, name, key) in new[] { ("_productSelectionButton", "Products", "nav/products"), ("_workflowSelectionButton", "Workflows", "nav/workflows"),
                         ("_sitePlannerSelectionButton", "SitePlanner", "nav/siteplanner"), ("_technicianTrainingSelectionButton", "TechnicianTraining", "nav/techniciantraining") })
                Set(view, field, Button(view.transform, name, key));
            Set(view, "_sitePlannerTile", view.transform.Find("SitePlanner").gameObject);
            Set(view, "_technicianTrainingTile", view.transform.Find("TechnicianTraining").gameObject);
        });

        // The menu the bar's menu button opens: the user's information, the versions, the languages, the legal pages, log out.
        private static void UserMenu(Transform canvas) => Child<UserMenuView>(canvas, "UserMenu", menu =>
        {
            Child<UserInformationView>(menu.transform, "UserInformation");
            Child<FrontendVersionLabel>(menu.transform, "Version");
            SubMenu<UserMenuLanguageView>(menu.transform, "Language", "menu/language");
            SubMenu<UserMenuLegalPagesView>(menu.transform, "Legal", "menu/legal");
            Child<LogOutView>(menu.transform, "LogOut", view => Set(view, "_button", Button(view.transform, "Button", "menu/logout")));
        });

        // A menu entry whose button opens its submenu of selectable items.
        private static void SubMenu<T>(Transform menu, string name, string key) where T : Component =>
            Child<SimpleMenuItem>(menu, name, item =>
            {
                Set(item, "_button", Button(item.transform, "Button", key));
                var items = Child<SimpleSubMenu>(item.transform, "Items", typeof(ToggleGroup));
                items.GetComponent<ToggleGroup>().allowSwitchOff = true;
                Set(items, "_container", items.transform);
                items.gameObject.AddComponent<T>();
                Set(item, "_subMenu", items.gameObject);
            });

        private static Button Button(Transform parent, string name, string key)
        {
            var button = Child<Button>(parent, name, typeof(Image));
            Label(button.transform, key);
            return button;
        }

        private static LocalizedText Label(Transform parent, string key) =>
            Child<LocalizedText>(parent, "Label", text => Key(text, "_translation", key), typeof(TextMeshProUGUI), typeof(TextMeshProTextAdapter));

        // The assessment's notification and instruction texts, the feedback's custom explanation, the completion state.
        private static void Messages()
        {
            var messages = new GameObject("Messages");
            var notifications = messages.AddComponent<AssessmentNotificationMessages>();
            var instructions = messages.AddComponent<AssessmentInstructionMessages>();
            var explanations = messages.AddComponent<DefaultFeedbackExplanations>();
            Engine.FillSerializedFields(messages);
            foreach (var (field, key) in new[] { ("_successTitle", "success/title"), ("_successMessage", "success"), ("_firstFailTitle", "fail/title"),
                         ("_firstFailMessage", "fail/1"), ("_secondFailTitle", "fail/title"), ("_secondFailMessage", "fail/2"),
                         ("_thirdFailTitle", "fail/title"), ("_thirdFailMessage", "fail/3") })
                Key(notifications, field, "assessment/" + key);
            Key(instructions, "_hotspotInstructions", "assessment/hotspot");
            Key(instructions, "_simulationInstructions", "assessment/simulation");
            Key(instructions, "_landMarkHotspotInstructions", "assessment/landmark");
            Key(explanations, "_customExplanation", "feedback/custom");
            messages.AddComponent<WorkflowCompletionTest>();
            messages.AddComponent<WorkflowSimulationNavigationInformationService>();
        }

        private static void Feedback(Transform canvas) =>
            Child<FeedbackView>(canvas, "FeedbackDialog", view =>
            {
                Set(view, "_ratings", Child<SwitchControl>(view.transform, "Ratings", t => Set(t, "_template", Prefab<SwitchItem>(item =>
                    Ui(item, "_caption", (Text caption) => Set(item, "_textStyle", caption.gameObject.AddComponent<ConditionalTextStyle>())), typeof(HoverToggle))),
                    typeof(ToggleGroup)));
                Set(view, "_explanations", Child<DropdownControl>(view.transform, "Explanations", t =>
                {
                    Set(t, "_template", Prefab<DropdownItem>(item =>
                    {
                        var style = item.GetComponent<ToggleColorStyle>();
                        Set(style, "_toggleOffStyle", Resources.Load<SelectableUIStyleSettings>("ToggleOffStyleSettings"));
                        Set(style, "_toggleOnStyle", Resources.Load<SelectableUIStyleSettings>("ToggleOnStyleSettings"));
                    }, typeof(HoverToggle)));
                    Child<DropdownValue>(t.transform, "Value", typeof(Text));
                }, typeof(Button), typeof(ToggleGroup)));
            });
    }
}
