/*
 * Runs the whole program as an App and drives the site planner by clicking objects at hierarchy
 * paths. It then compares lines and texts from the screen dump with expected values. Open goes
 * from the dashboard through the sample sites, downloads and starts the harbor-clinic site, and
 * waits for its model. Dump returns the text after "path: " on the first matching dump line, with
 * carriage returns trimmed, or null; for example, "Canvas/X: button (interactable)" gives "button
 * (interactable)".
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Zallabex.TrainingApp.Host;
using Xunit;
using static TrainingApp.Tests.App;

namespace TrainingApp.Tests
{
    /// <summary>Jobs 28-32 from the program's start: the site planner from the login or the dashboard, the harbor-clinic site downloaded and opened.</summary>
    [Collection("Engine")]
    public sealed class SitePlannerTests
    {
        /// <summary>
        /// The site item's path includes "(Clone)" because the list item is instantiated.
        /// </summary>
        private const string Site = "Canvas/Sites/Items/SiteSelectionItem(Clone)", Camera = "Simulation/CameraParent/SimulationCamera", Pdf = "Canvas/RightPanel/PdfTab/";

        [Fact]
        public void WithoutLoginTheSampleSitesOfACategoryAreListedAndTheCustomerAreaIsClosed()
        {
            using var app = new App();
            Click("Canvas/Login/SampleSites", 2f);
            // Captured before moving on, so the assertion sees the customer area as the contexts
            // screen first shows it.
            var customerArea = (Dump("Canvas/Contexts/CustomerArea"), Text("Canvas/Contexts/CustomerAreaDescription"));
            Click("Canvas/Contexts/SampleSites");
            Click("Canvas/Categories/AT_Angiography/Launch", 3f);

            Assert.Equal(("button (not interactable)", "No Bookmarks found. \nContact: siteplanner.team@contact.example"), customerArea);
            Assert.Equal(("Harbor Clinic", "Download"), (Text(Site + "/Title"), Text(Site + "/Download/Label")));
        }

        [Fact]
        public void TheOpenedSiteShowsItsModelAroundTheFloorsCentreWithItsWaypointsAndDetails()
        {
            using var app = new App(true);
            Open();
            // Each waypoint becomes its world position and rounded yaw, sorted as strings so the
            // assertion does not depend on the order in which the objects are found.
            var waypoints = Object.FindObjectsOfType<Zallabex.TrainingApp.UI.SitePlanner.WayPointView>()
                                  .Select(w => $"{w.transform.position} {Mathf.Round(w.transform.eulerAngles.y)}").OrderBy(w => w);

            Assert.Equal("mesh from (-5.00, -1.50, -4.00) to (5.00, 1.50, 4.00)", Dump("Site/ModelRoot/HarborClinic/HarborClinic"));
            Assert.Equal(new[] { "(-4.00, 0.10, 3.00) 90", "(4.50, 0.10, 0.00) 270" }, waypoints);
            // In the starting view the camera is tilted 45 and turned 20, with a field of view of
            // 40.
            Assert.Equal("camera at (-8.49, 23.31, -23.31) turned (45.00, 20.00, 0.00), field of view 40", Dump(Camera));
            Assert.Equal(("Harbor Clinic", "0 MB"), (Text("Canvas/RightPanel/DetailsTab/SiteNameValue"), Text("Canvas/RightPanel/DetailsTab/SiteFileSizeValue")));
        }

        [Fact]
        public void ThePdfTabShowsTheSitesPlanUntilItIsClosed()
        {
            using var app = new App(true);
            Open();
            Click(Pdf + "ContentBox/PDFToggleButtonItem(Clone)/ToolButton");
            var shown = Dump(Pdf + "PDFViewer");
            Click(Pdf + "PdfCloseButton");

            // The toggle item's label is the plan's name without its extension, and the viewer
            // reported page 1 of 1 while it was open.
            Assert.Equal(("HarborClinic", "pdf 'HarborClinic.pdf' page 1 of 1"), (Text(Pdf + "ContentBox/PDFToggleButtonItem(Clone)/ToolButton/TextView/Text"), shown));
            Assert.False(Shown(Pdf + "PDFViewer"));
        }

        [Fact]
        public void ASiteWithoutPdfHasItsPdfTabDisabled()
        {
            using var app = new App(true);
            Open("HarborClinic.pdf");

            // With the PDF file deleted, no toggle item is shown and the tab's Toggle component is
            // disabled.
            Assert.False(Shown(Pdf + "ContentBox/PDFToggleButtonItem(Clone)"));
            Assert.False(ScreenDump.Find(Pdf + "PdfTabButton").GetComponent<UnityEngine.UI.Toggle>().enabled);
        }

        [Fact]
        public void TheCameraOrbitsZoomsAndPansWithinItsLimitsFliesToAWaypointWalksAndComesBack()
        {
            using var app = new App(true);
            Open();
            // Each command gets the camera path filled in and is run, and the resulting dump is
            // stored, so views[i] is the camera right after command i.
            var views = new[] { "drag {0} 100 0 0.5", "drag {0} 0 -200 0.5", "drag {0} 0 400 0.5", "scroll {0} 1", "scroll {0} -1", "drag {0} 50 0 0.5 right" }
                .Select(command => { Program.Execute(string.Format(command, Camera)); return Dump(Camera); }).ToArray();
            Click("Site/ModelRoot/WayPoints/WayPoint(Clone)[1]/Button", 1.5f);
            var atWaypoint = Dump(Camera);
            Program.Execute("drag Canvas/SiteSimulation/Joystick 0 40 1");
            var walked = Dump(Camera);
            Click("Canvas/SecondaryNavigation/BackButton", 1.5f);

            // Traced through: the first drag turns the camera from 20 to 71.05. Dragging down
            // tilts it to 80, and the larger drag up stops at 5, so the tilt is bounded. Scroll 1
            // zooms in, and scroll -1 returns to exactly the third view. The right-button drag
            // pans sideways at the same angles.
            Assert.Equal(new[]
            {
                "camera at (-23.47, 23.31, -8.06) turned (45.00, 71.05, 0.00), field of view 40",
                "camera at (-5.76, 33.05, -1.98) turned (80.00, 71.05, 0.00), field of view 40",
                "camera at (-33.06, 1.56, -11.35) turned (5.00, 71.05, 0.00), field of view 40",
                "camera at (-3.31, -1.19, -1.14) turned (5.00, 71.05, 0.00), field of view 40",
                "camera at (-33.06, 1.56, -11.35) turned (5.00, 71.05, 0.00), field of view 40",
                "camera at (-34.68, 1.56, -6.62) turned (5.00, 71.05, 0.00), field of view 40",
            }, views);
            // The camera flies to the second waypoint's position (4.50, 0.10, 0.00), faces the
            // waypoint's yaw of 270 and widens to a field of view of 70.
            Assert.Equal("camera at (4.50, 0.10, 0.00) turned (-0.00, 270.00, 0.00), field of view 70", atWaypoint);
            // Pushing the walk stick forward for a second moves the camera one unit along its
            // facing direction, from x 4.50 to 3.50.
            Assert.Equal("camera at (3.50, 0.10, -0.00) turned (-0.00, 270.00, 0.00), field of view 70", walked);
            // The back button restores the orbit camera exactly as the last command left it.
            Assert.Equal(views[^1], Dump(Camera));
        }

        [Fact]
        public void InArTheSiteIsPlacedOnTheDetectedFloorAndPutBackAfter()
        {
            using var app = new App(true);
            Open();
            Click("Canvas/XRPanel/ARToggle", 0.1f);
            // Read 0.1 s after the AR toggle: the site is hidden while the floor is searched.
            var looking = (Shown("Site"), Text("Canvas/ARInterface/PlaneFindTutorial/Label"));
            Engine.RunFor(1.5f);
            var placed = (Dump("Site/ModelRoot/HarborClinic/HarborClinic"), Dump("Canvas/ARInterface/SubmitPosition"));
            Click("Canvas/XRPanel/ARToggle");
            Click("Canvas/XRPanel/VRToggle");

            Assert.Equal((false, "Move the device to find the floor"), looking);
            // Once the site is placed, the model's bounds shift by -1.4 in y and +2 in z, so its
            // top sits at 0.1, and the position can be submitted.
            Assert.Equal(("mesh from (-5.00, -2.90, -2.00) to (5.00, 0.10, 6.00)", "button (interactable)"), placed);
            // Leaving AR restores the model's original bounds.
            Assert.Equal("mesh from (-5.00, -1.50, -4.00) to (5.00, 1.50, 4.00)", Dump("Site/ModelRoot/HarborClinic/HarborClinic"));
            Assert.Equal(("toggle off", "AR view", "toggle on", "VR view"),
                         (Dump("Canvas/XRPanel/ARToggle"), Text("Canvas/XRPanel/ARToggle/Label"), Dump("Canvas/XRPanel/VRToggle"), Text("Canvas/XRPanel/VRToggle/Label")));
        }

        // Signed in: the site planner's sample sites of the angiography category, the harbor-clinic site downloaded (the
        // file left out removed from what was unpacked) and started, until its model shows.
        private static void Open(string leaveOut = null)
        {
            Click("Canvas/SoftwareUpdate/No", 0.1f);
            Click("Canvas/Dashboard/SitePlanner", 2f);
            Click("Canvas/Contexts/SampleSites");
            Click("Canvas/Categories/AT_Angiography/Launch", 3f);
            Click(Site + "/Download");
            Click("Canvas/DownloadConfirmation/ConfirmButton");
            Assert.True(Engine.RunUntil(() => Shown(Site + "/Start"), 600));
            // Deleting a file from the unpacked bundle folder after the download and before the
            // start opens the site without that file, as the no-PDF test does.
            if (leaveOut != null) File.Delete(Path.Combine(Application.persistentDataPath, "content/assetBundles/harbor-clinic/1.0.0", leaveOut));
            Click(Site + "/Start");
            Assert.True(Engine.RunUntil(() => Shown("Site/ModelRoot/HarborClinic/HarborClinic"), 600));
            // Runs on after the model appears, so later reads see the scene once it has run for a
            // further 2.5 s.
            Engine.RunFor(2.5f);
        }

        // What the screen dump shows of the object at the path.
        private static string Dump(string path) =>
            ScreenDump.Dump().Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(path + ": "))?.Substring(path.Length + 2);
    }
}
