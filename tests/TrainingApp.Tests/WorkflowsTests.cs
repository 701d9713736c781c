using System.IO;
using System.Linq;
using RenderHeads.Media.AVProVideo;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.Host;
using Zallabex.TrainingApp.Simulation.Axis;
using Zallabex.TrainingApp.Simulation.Input;
using Xunit;
using static TrainingApp.Tests.App;

namespace TrainingApp.Tests
{
    /// <summary>
    /// Jobs 17-27 from the program's start: Patient positioning (licensed) downloaded from the workflow list and played, its
    /// C-arm phase in the BiplaneSimulation scene; the simulation driven with the host's typed input.
    /// </summary>
    [Collection("Engine")]
    public sealed class WorkflowsTests
    {
        private const string Workflow = "Canvas/WorkflowSelection/ItemContainer/WorkflowSelectionItemView(Clone)[2]";
        private const string Phase = "Canvas/PhaseSelection/Container/PhaseSelectionItemView(Clone)", Player = "Canvas/StepPlayer/";
        private const string Instructions = Player + "Navigation/instructions", Next = Player + "Navigation/ForwardButton";
        private const string Image = Player + "ImageInstructions/image/Image", Icon = Image + "/Hotspots/WorkflowHotspotIconView(Clone)";
        private const string Floor = "BiplaneSystem/FloorArm/LowerSwivel/UpperSwivel/ArcRotation", Tilt = Floor + "/ArcTilt";
        private const string Table = "BiplaneSystem/Table/LowerHeight/MiddleHeight/UpperHeight", Rack = "BiplaneSystem/CeilingArm/Rack";
        private const string Unit = "ControlUnitSiemens/", Hold = "TouchDisplay/PatientTransfer/Hold", Switch = "ConfigurationSetup/ConfigurationButton";

        // Job 17.
        [Fact]
        public void TheIntroductionGivesTheEstimatedDurationAndItsInfoOpensTheOverviewPages()
        {
            using var app = new App(true, true);
            Open();
            var duration = Text("Canvas/PhaseSelection/Introduction/EstimatedDuration");
            Click("Canvas/PhaseSelection/Introduction/InfoButton");
            var first = Text("Canvas/Overview/Viewport/WorkflowOverviewPageView(Clone)[1]/WorkflowTextBlockView(Clone)");
            Click("Canvas/Overview/Tabs/WorkflowOverviewTabItem(Clone)[2]");
            var second = Text("Canvas/Overview/Viewport/WorkflowOverviewPageView(Clone)[2]/WorkflowAuthorsBlockView(Clone)/Container/WorkflowAuthorView(Clone)/name");
            var firstShown = Shown("Canvas/Overview/Viewport/WorkflowOverviewPageView(Clone)[1]");
            Click("Canvas/Overview/CloseButton");
            var closed = !Shown("Canvas/Overview");
            Click("Canvas/PhaseSelection/Introduction/InfoButton");

            Assert.Equal("3 min", duration);
            Assert.Equal(("This workflow takes about ten minutes.", "Dr. A. Example", false), (first, second, firstShown));
            Assert.True(closed);
            Assert.Equal(first, Text("Canvas/Overview/Viewport/WorkflowOverviewPageView(Clone)[1]/WorkflowTextBlockView(Clone)"));
        }

        // Job 18, the table switched to the Siemens one in the simulation.
        [Fact]
        public void TheTableChosenAndThePhaseStartInTheModeChosenAndAPhaseLeftMidwayRestartsWhenAsked()
        {
            using var app = new App(true, true);
            Open(table: "Magnus");
            Tap(Phase + "[2]/WorkflowButton", Hold);
            var learning = (Text(Instructions), Shown(Player + "Navigation/question"));
            Click(Switch);
            Tap(Switch + "/ConfigurationBox/SiemensTableLaunchButton", Unit + "Home");
            var switched = (Shown("BiplaneSystem/Table"), Shown("BiplaneSystem/MagnusTable"), app.Main.Resolve<CurrentDeviceConfiguration>().currentTableType);
            Click(Next);
            Tap("Canvas/NavigationBar/LoggedIn/Home", "Canvas/Dashboard/Workflows");
            Open(false, "Magnus");
            Tap(Phase + "[2]/WorkflowButton", "Canvas/ContinueOrRestart");
            Click("Canvas/ContinueOrRestart/RestartButton");

            Assert.Equal("magnus", app.Main.Resolve<CurrentDeviceConfiguration>().currentTableType);
            Assert.Equal(("Bring the system into the patient transfer position.", false), learning);
            Assert.Equal((true, false, "siemens"), switched);
            Assert.Equal(("Bring the system into the patient transfer position.", "1 / 3"), (Text(Instructions), Text(Player + "Progress/Label")));
        }

        // Job 19.
        [Fact]
        public void APhasePlaysItsImageHotspotsInstructionsAndVideoSliceTheNextPhasesSimulationStepHoldsNextAndBackLeadsToThePreviousPhase()
        {
            using var app = new App(true, true);
            Open();
            Click(Phase + "[1]/WorkflowButton");
            var image = (Text(Icon + "/LabelView/text"), Text(Image + "/Hotspots/WorkflowHotspotFrameView(Clone)/LabelView/text"),
                         Text(Player + "ImageInstructions/instructions/Instructions/Container/WorkflowPopOutInstructionView(Clone)/Number"));
            Click(Icon);
            var video = Text(Instructions);
            Input("click Canvas/StepPlayer/Video/Scrubber/Slider");
            var seeked = Object.FindObjectsOfType<MediaPlayer>().Max(p => p.Control.GetCurrentTimeMs());
            Tap(Next, Hold);
            var phase = Text(Player + "StepInformation/phaseTitle");
            Click(Next);
            var target = (Text(Instructions), ScreenDump.Find(Next).GetComponent<Button>().interactable);
            Click(Player + "Navigation/BackButton");
            Click(Player + "Navigation/BackButton");

            Assert.Equal(("Table control", "Detector", "  1."), image);
            Assert.Equal(("Watch how the table is lowered.", 2250f), (video, seeked));
            Assert.Equal("C-arm", phase);
            Assert.Equal(("Rotate the C-arm to 45°.", false), target);
            Assert.Equal(("Preparation", "Find the table control."), (Text(Player + "StepInformation/phaseTitle"), Text(Instructions)));
        }

        // Job 20: the hotspot phase, then the C-arm phase (never assessed) whose last sub-step is a simulation target.
        [Fact]
        public void AnAssessmentTakesAnAttemptForEachMissNotifiesItAndSumsUpWithTheTimeBonusAndThePreviousScore()
        {
            using var app = new App(true, true);
            Open();
            Click(Phase + "[1]/AssessmentButton");
            Click(Icon);
            var first = (Text("Canvas/Notifications/Message"), Text("Canvas/AssessmentSummary/ScoreText"));
            Click("Canvas/AssessmentSummary/FinishButton");
            Click("Canvas/Notifications/Close");
            Click(Phase + "[1]/AssessmentButton");
            var question = Text(Player + "Navigation/question");
            var missed = Enumerable.Range(0, 3).Select(_ =>
            {
                Click(Image);
                var message = Text("Canvas/Notifications/Message");
                Click("Canvas/Notifications/Close");
                return message;
            }).ToArray();
            var summary = new[] { "ScoreText", "BonusText", "FinalText", "PreviousScoreText" }.Select(t => Text("Canvas/AssessmentSummary/" + t)).ToArray();
            Click("Canvas/AssessmentSummary/FinishButton");
            Tap(Phase + "[2]/AssessmentButton", Unit + "RightStick");
            Input("drag ControlUnitSiemens/RightStick 0 100 4.5");
            Click(Next);

            Assert.Equal(("That is right.", "3 / 3", "Where is the table control?"), (first.Item1, first.Item2, question));
            Assert.Equal(new[] { "Two attempts left.", "One attempt left.", "No attempts left." }, missed);
            Assert.Equal(new[] { "0 / 3", "6", "6 / 3", "3" }, summary);
            Assert.Equal(("3 / 3", "0"), (Text("Canvas/AssessmentSummary/ScoreText"), Text("Canvas/AssessmentSummary/PreviousScoreText")));
        }

        // Job 21.
        [Fact]
        public void APhaseLeftMidwayContinuesWhereItWasWithItsTimeKept()
        {
            using var app = new App(true, true);
            Open();
            Tap(Phase + "[2]/WorkflowButton", Hold);
            Click(Next, 1f);
            Tap("Canvas/NavigationBar/LoggedIn/Home", "Canvas/Dashboard/Workflows");
            var left = !Shown("BiplaneSystem");
            Open(false);
            var kept = Time(app);
            Tap(Phase + "[2]/WorkflowButton", "Canvas/ContinueOrRestart");
            Click("Canvas/ContinueOrRestart/ContinueButton", 1f);

            Assert.True(left);
            Assert.InRange(kept, 1f, 10f);
            Assert.Equal(("Rotate the C-arm to 45°.", "2 / 3"), (Text(Instructions), Text(Player + "Progress/Label")));
            Assert.InRange(app.Main.Resolve<ITimeTrackingService>().FinishTracking() - kept, 1f, 2f);
        }

        // Job 22.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheFeedbackAskedForOnTheDashboardIsSentWithItsRatingAndExplanationOrRejected(bool rejected)
        {
            using var app = new App(true);
            const string Dialog = "Canvas/FeedbackDialog/";
            var ratings = Enumerable.Range(1, 5).Select(i => Text($"{Dialog}Ratings/Container/SwitchItem(Clone)[{i}]/Caption")).ToArray();
            if (rejected) Click(Dialog + "CancelButton");
            else
            {
                Click(Dialog + "Ratings/Container/SwitchItem(Clone)[4]");
                Click(Dialog + "Explanations");
                Click(Dialog + "Explanations/Popup/DropdownItem(Clone)[1]");
                Click(Dialog + "SendButton");
            }

            Assert.Equal(new[] { "Poor", "Fair", "Good", "Very good", "Excellent" }, ratings);
            Assert.False(Shown("Canvas/FeedbackDialog"));
            Assert.Contains(rejected ? "\"Rejected\":true" : "\"Rating\":4,\"Explanation\":\"I want more content.\"",
                            File.ReadAllText(Path.Combine(app.Backend.Data, "eg", "feedback")));
        }

        // Job 22: an explanation chosen for one rating is not sent with another rating chosen after it.
        [Fact]
        public void AnExplanationChosenBeforeAnotherRatingIsNotSentWithIt()
        {
            using var app = new App(true);
            const string Dialog = "Canvas/FeedbackDialog/";
            Click(Dialog + "Ratings/Container/SwitchItem(Clone)[4]");
            Click(Dialog + "Explanations");
            Click(Dialog + "Explanations/Popup/DropdownItem(Clone)[1]");
            Click(Dialog + "Ratings/Container/SwitchItem(Clone)[2]");
            Click(Dialog + "SendButton");

            var sent = File.ReadAllText(Path.Combine(app.Backend.Data, "eg", "feedback"));
            Assert.Contains("\"Rating\":2", sent);
            Assert.DoesNotContain("I want more content.", sent);
        }

        // Job 23 (and 25's locks).
        [Fact]
        public void TheJoystickTurnsTheUnlockedAxisToItsTargetWhileTheStepsLockedAxesStay()
        {
            using var app = new App(true, true);
            Simulation();
            Click(Next);
            Input("drag ControlUnitSiemens/RightStick 0 100 4.5");
            var turned = Axis(Tilt);
            Input("click ControlUnitSiemens/RightStickToggle");
            Input("drag ControlUnitSiemens/RightStick 0 100 1");

            Assert.InRange(turned, 0.615f, 0.635f);
            Assert.True(ScreenDump.Find(Next).GetComponent<Button>().interactable);
            Assert.Equal((turned, 0.5f), (Axis(Tilt), Axis(Floor)));
        }

        // Jobs 18, 23 and 27 on the Magnus table: its table and control unit are switched on, the Iconos ones off; the
        // display works its controller, whose stick turns the arm once the display's page is left.
        [Fact]
        public void TheMagnusTableChosenTheDisplayAndItsControlUnitsStickWorkTheArm()
        {
            using var app = new App(true, true);
            Simulation("Magnus");
            Input("drag " + Hold + " 0 0 2");
            var held = Axis(Rack);
            Input("click TouchDisplay/PatientTransfer/Back");
            Input("drag ControlUnitMagnus/RightStick 0 100 1");

            Assert.Equal((false, false, true), (Shown("ControlUnitSiemens"), Shown("BiplaneSystem/Table"), Shown("BiplaneSystem/MagnusTable")));
            Assert.InRange(held, 0.35f, 0.47f);
            Assert.Equal(held, Axis(Rack), 2);
            Assert.True(Axis(Tilt) > 0.52f);
        }

        // Job 24.
        [Fact]
        public void TheTablePushedIntoTheFloorStandsColumnStopsAndIsRolledBack()
        {
            using var app = new App(true, true);
            Simulation();
            Input("click TouchDisplay/PatientTransfer/Back");
            Input("drag ControlUnitSiemens/TableStick 300 0 4");

            var top = ScreenDump.Find(Table + "/Longitudinal/Transversal/TableTop").GetComponent<BoxCollider>();
            Assert.InRange(Axis(Table + "/Longitudinal"), 0.7f, 0.85f);
            Assert.DoesNotContain(Physics.OverlapBox(top.transform.position, top.size / 2f, top.transform.rotation), c => c.name == "Column");
        }

        // Job 25.
        [Fact]
        public void TheStepsSystemPositionRunsItsSequenceWhileHeldAndHomeTurnsTheArmBack()
        {
            using var app = new App(true, true);
            Simulation();
            Input("drag TouchDisplay/PatientTransfer/Hold 0 0 2");
            var held = Axis(Rack);
            Input("wait 0.5");
            var released = Axis(Rack);
            Input("click TouchDisplay/PatientTransfer/Back");
            Input("drag ControlUnitSiemens/RightStick 0 100 1");
            var turned = Axis(Tilt);
            Input("drag ControlUnitSiemens/Home 0 0 1");

            Assert.InRange(held, 0.35f, 0.47f);
            Assert.Equal(held, released, 2);
            Assert.True(turned > 0.52f);
            Assert.Equal(0.5f, Axis(Tilt), 2);
        }

        // Job 26.
        [Fact]
        public void VirtualButtonsTogglesAndJoysticksFollowThePointer()
        {
            using var app = new App(true, true);
            Simulation();
            Input("click TouchDisplay/PatientTransfer/Back");
            Input("drag ControlUnitSiemens/TableUp 0 0 1");
            var raised = Axis(Table);
            Input("click ControlUnitSiemens/RightStickToggle");
            var toggled = ScreenDump.Find(Unit + "RightStickToggle").GetComponent<VirtualToggle>().IsToggleOn;
            Input("drag ControlUnitSiemens/RightStick 0 100 1");

            Assert.True(raised > 0.52f);
            Assert.True(toggled);
            Assert.Equal((0.5f, true), (Axis(Tilt), Axis(Floor) != 0.5f));
        }

        // Job 27 (and 25's sequences): the step's page, back to the menu, the table lowered, a page whose sequence held
        // to its end turns the ceiling arm to its side, brings the table's columns back to their heights and returns to
        // the menu.
        [Fact]
        public void TheDisplayShowsTheStepsPageAndItsMenuOpensAPageWhoseSequenceEndsInTheMenu()
        {
            using var app = new App(true, true);
            Simulation();
            var step = Shown("TouchDisplay/PatientTransfer/Hold");
            Input("click TouchDisplay/PatientTransfer/Back");
            var menu = Shown("TouchDisplay/Menu/LeftSide");
            Input("drag ControlUnitSiemens/TableDown 0 0 2");
            var lowered = Axis("BiplaneSystem/Table/LowerHeight");
            Input("click TouchDisplay/Menu/LeftSide");
            var page = Shown("TouchDisplay/LeftSide/Hold");
            Input("drag TouchDisplay/LeftSide/Hold 0 0 30");

            Assert.Equal((true, true, true, 0f), (step, menu, page, lowered));
            Assert.Equal((true, false), (Shown("TouchDisplay/Menu/LeftSide"), Shown("TouchDisplay/LeftSide")));
            Assert.Equal(0.15f, Axis(Rack + "/YRotation"), 2);
            Assert.All(new[] { "BiplaneSystem/Table/LowerHeight", "BiplaneSystem/Table/LowerHeight/MiddleHeight", Table }, p => Assert.Equal(0.5f, Axis(p), 2));
        }

        // Job 32 in a workflow: with the app's AR mode on (as the site viewer's AR toggle leaves it), a simulation step
        // that can show in AR places the system on the floor the device detects; AR off puts it back.
        [Fact]
        public void WithArOnTheSimulationStepPlacesTheSystemOnTheDetectedFloorAndArOffPutsItBack()
        {
            using var app = new App(true, true);
            var ar = app.Main.Resolve<IARSimulationService>();
            ar.EnableAR();
            Simulation();
            var looking = (Shown("BiplaneSystem"), Text("Canvas/ARInterface/PlaneFindTutorial/Label"));
            Engine.RunFor(1.5f);
            var placed = (ScreenDump.Find("BiplaneSystem").transform.position.ToString(), Shown("Canvas/ARInterface/PlacementTutorial"));
            ar.DisableAR();
            Engine.RunFrames(2);

            Assert.Equal((false, "Move the device to find the floor"), looking);
            Assert.Equal(("(0.00, -1.40, 2.00)", true), placed);
            Assert.Equal(("(0.00, 0.00, 0.00)", false), (ScreenDump.Find("BiplaneSystem").transform.position.ToString(), Shown("Canvas/ARInterface")));
        }

        // From the dashboard: the workflow list, Patient positioning (downloaded first) started on the table given.
        private static void Open(bool download = true, string table = "Siemens")
        {
            Tap("Canvas/Dashboard/Workflows", Workflow + (download ? "/DownloadButton" : "/StartButton"));
            if (download)
            {
                Tap(Workflow + "/DownloadButton", "Canvas/DownloadConfirmation/ConfirmButton");
                Tap("Canvas/DownloadConfirmation/ConfirmButton", Workflow + "/StartButton");
            }
            Tap(Workflow + "/StartButton", $"Canvas/Configuration/{table}/ConfigurationButton");
            Tap($"Canvas/Configuration/{table}/ConfigurationButton", Phase + "[2]/WorkflowButton");
        }

        // A tap, then the host's half second after a command.
        private static void Click(string path, float seconds = 0.5f) => App.Click(path, seconds);

        // A tap, then the loop run until the object at the path shows, and half a second more.
        private static void Tap(string path, string until)
        {
            Click(path, 0f);
            Assert.True(Engine.RunUntil(() => Shown(until)), until);
            Engine.RunFor(0.5f);
        }

        // The C-arm phase opened in learning mode: its first sub-step, a free simulation in the patient transfer position.
        private static void Simulation(string table = "Siemens")
        {
            Open(table: table);
            Tap(Phase + "[2]/WorkflowButton", Hold);
        }

        // The time kept for the C-arm phase.
        private static float Time(App app)
        {
            var time = 0f;
            app.Main.Resolve<ITimeTrackingRepository>().Retrieve("positioning", "c-arm").Subscribe(t => time = t);
            Engine.RunFrames(2);
            return time;
        }

        // A line of the host's typed input (drag, wait...).
        private static void Input(string line) => Program.Execute(line);

        private static float Axis(string path) => ScreenDump.Find(path).GetComponents<Component>().OfType<IAxis>().Single().CurrentPosition;
    }
}
