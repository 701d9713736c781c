/*
 * Exercises the product list opened from the dashboard. It covers how server and installed
 * versions are merged, licence states, downloads with progress, cancel, update and removal,
 * failing downloads, the cached list when the server is gone, and opening trainings, module
 * hotspots and device simulations. Tests change versions, licence dates or content by editing the
 * backend's data files under app.Backend.Data, and disposing app.Backend leaves the server
 * unreachable. Download clicks through the confirmation and records the progress fill until the
 * start button appears. The text helpers search the lines of ScreenDump.Dump to turn titles and
 * hotspot types into clickable paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zallabex.TrainingApp.Host;
using Zallabex.TrainingApp.Simulation.Axis;
using Xunit;
using static TrainingApp.Tests.App;

namespace TrainingApp.Tests
{
    /// <summary>Jobs 12-16 from the program's start: the products section opened from the dashboard, driven as the host drives it.</summary>
    [Collection("Engine")]
    public sealed class ProductsTests
    {
        /// <summary>
        /// Path of the list's item clones; a bracketed index appended to it, as in Biplane and
        /// Ceiling, picks a single item.
        /// </summary>
        private const string Items = "Canvas/ProductSelection/ItemContainer/ProductSelectionItemView(Clone)";
        private const string Biplane = Items + "[1]", Ceiling = Items + "[2]", Confirm = "Canvas/DownloadConfirmation/ConfirmButton";
        private const string Trainings = "Canvas/TrainingSelection/ItemContainer/TrainingSelectionItemView(Clone)";
        private const string Module = "Canvas/ModuleSelection/Container/SystemIntroductionModuleSelectionItem(Clone)", Back = "Canvas/SecondaryNavigation/BackButton";
        private const string Box = "Canvas/Information";

        [Fact]
        public void TheListMergesServerAndInstalledAtTheNewestVersionWithTheLicenceState()
        {
            using var app = new App(true);
            var devices = Path.Combine(app.Backend.Data, "eg", "devices.json");
            // Replaces the date in the devices file with the date 80 days before today; the
            // assertions then expect the first product's licence to read expired and the second's
            // to expire in 10 days.
            File.WriteAllText(devices, File.ReadAllText(devices).Replace("2024-01-01", DateTime.Today.AddDays(-80).ToString("yyyy-MM-dd")));
            Click("Canvas/Dashboard/Products", 2f);
            Download(Biplane);
            // The server is given 1.1.0 after the install at 1.0.0, so the refreshed label shows
            // the installed version followed by the server version in brackets, "1.0.0 (1.1.0)". A
            // product that is not installed shows only its bracketed server version.
            NewerVersion(app);
            Click("Canvas/ProductSelection/Refresh", 2f);

            Assert.Equal(("1.0.0 (1.1.0)", "(2.1.0)"), (Text(Biplane + "/Version"), Text(Ceiling + "/Version")));
            Assert.StartsWith("Licence expired.", Text(Biplane + "/LicenseInfo"));
            // An expired licence must disable Start and hide Update, even though a newer version
            // is on the server.
            Assert.False(ScreenDump.Find(Biplane + "/StartButton").GetComponent<Button>().interactable);
            Assert.False(Shown(Biplane + "/UpdateButton"));
            Assert.StartsWith("Licence expires in 10 day(s)", Text(Ceiling + "/LicenseInfo"));
        }

        [Fact]
        public void ALicenceThatEndedYesterdayAfternoonHasExpired()
        {
            using var app = new App(true);
            var devices = Path.Combine(app.Backend.Data, "eg", "devices.json");
            // The replacement is 18:00 on the day 366 days before today, in the same format as the
            // value it replaces; the assertions expect that licence to read expired with Start
            // disabled.
            File.WriteAllText(devices, File.ReadAllText(devices).Replace("2020-01-01 00:00:00", $"{DateTime.Today.AddDays(-366).AddHours(18):yyyy-MM-dd HH:mm:ss}"));
            Click("Canvas/Dashboard/Products", 2f);
            Download(Biplane);

            Assert.StartsWith("Licence expired.", Text(Biplane + "/LicenseInfo"));
            Assert.False(ScreenDump.Find(Biplane + "/StartButton").GetComponent<Button>().interactable);
        }

        [Fact]
        public void ADownloadConfirmedWithTheFreeSpaceShowsProgressAndIsCancelledUpdatedAndRemoved()
        {
            using var app = new App(true, true);
            Click("Canvas/Dashboard/Products", 2f);
            Click(Biplane + "/DownloadButton");
            var asked = (Text("Canvas/DownloadConfirmation/RequiredMemoryValueLabel"), Text("Canvas/DownloadConfirmation/DeviceMemoryValueLabel"));
            // Confirmed with no wait, so RunUntil polls for the progress row from the first frame.
            Click(Confirm, 0f);
            Assert.True(Engine.RunUntil(() => Shown(Biplane + "/LoadingProgress")));
            Click(Biplane + "/LoadingProgress/Cancel");
            // Cancelling must bring back the download button and keep the bracketed, not-installed
            // version.
            var cancelled = (Shown(Biplane + "/DownloadButton"), Text(Biplane + "/Version"));
            var progress = Download(Biplane);
            var installed = Text(Biplane + "/Version");
            NewerVersion(app);
            Click("Canvas/ProductSelection/Refresh", 2f);
            Click(Biplane + "/UpdateButton");
            Click(Confirm);
            // The update is confirmed, then the engine runs until the label shows 1.1.0 without
            // brackets, which marks it as installed.
            Assert.True(Engine.RunUntil(() => Text(Biplane + "/Version") == "1.1.0"));
            Click(Biplane + "/RemoveButton");
            var removing = Text("Canvas/RemoveConfirmation/itemDescription");
            Click("Canvas/RemoveConfirmation/ConfirmButton");

            Assert.Equal("1 MB", asked.Item1);
            // The device's free space varies from machine to machine, so only its format is
            // checked, for example "12.5 GB" or "800 MB".
            Assert.Matches(@"^\d+(\.\d)? [MG]B$", asked.Item2);
            Assert.Equal((true, "(1.0.0)"), cancelled);
            // At least one recorded fill must lie strictly between 0 and 1, showing that the bar
            // was seen partway through the download.
            Assert.Contains(progress, p => p > 0f && p < 1f);
            Assert.Equal("1.0.0", installed);
            // Removal asks with the product's title, and afterwards the item again shows the
            // server's version in brackets as not installed.
            Assert.Equal(("Biplane X1", "(1.1.0)"), (removing, Text(Biplane + "/Version")));
            Assert.True(Shown(Biplane + "/DownloadButton"));
        }

        [Fact]
        public void WithTheServerUnreachableTheListComesFromTheCacheAndARefreshKeepsTheInstalled()
        {
            using var app = new App(true);
            Click("Canvas/Dashboard/Products", 2f);
            Download(Biplane);
            Click("Canvas/NavigationBar/LoggedIn/Home", 2f);
            // The backend is disposed, so the server stays unreachable for the rest of the test.
            app.Backend.Dispose();
            Click("Canvas/Dashboard/Products", 2f);
            var cached = (Text(Biplane + "/Version"), Text(Ceiling + "/Version"));
            // The thumbnail texture is encoded to PNG and compared byte for byte with the server's
            // image file, so the cached copy must match it.
            var thumbnail = ((Texture2D)ScreenDump.Find(Ceiling + "/Thumbnail").GetComponent<RawImage>().texture).EncodeToPNG();
            Click("Canvas/ProductSelection/Refresh", 2f);

            Assert.Equal(("1.0.0", "(2.1.0)"), cached);
            Assert.Equal(File.ReadAllBytes(Path.Combine(app.Backend.Data, "eg", "media", "product2.png")), thumbnail);
            // After a refresh without the server, the item path without an index must show the
            // installed product at its installed version.
            Assert.Equal(("Biplane X1", "1.0.0"), (Text(Items + "/title"), Text(Items + "/Version")));
        }

        [Theory]
        [InlineData(false, "Hotspots: Screens of 'overview': Incomplete data: 'Image' is missing in 'panel'.")]
        [InlineData(true, "Please restart the download and do not minimize the application during downloads!")]
        public void ADownloadThatFailsIsNotifiedAndLeavesTheProductUninstalled(bool unreachable, string message)
        {
            using var app = new App(true);
            var hotspots = Path.Combine(app.Backend.Data, "eg", "devices", "1", "versions", "11", "hotspots.json");
            // Removing the Image line from a hotspots file breaks the content. With the server up,
            // the download fails on that data; with the server gone, it fails to connect. Each
            // case has its own message.
            File.WriteAllText(hotspots, File.ReadAllText(hotspots).Replace(@"""Image"": ""media/screen-panel.png"",", ""));
            Click("Canvas/Dashboard/Products", 2f);
            if (unreachable) app.Backend.Dispose();
            Click(Biplane + "/DownloadButton");
            // Given a longer wait than other clicks so the failed download can post its
            // notification before the message is read.
            Click(Confirm, 3f);

            Assert.Equal(message, Text("Canvas/Notifications/Message"));
            Assert.Equal("(1.0.0)", Text(Biplane + "/Version"));
            Assert.True(Shown(Biplane + "/DownloadButton"));
        }

        [Fact]
        public void AnOpenedProductsTrainingLoadsItsSceneAndBackLeavesItAndItsPath()
        {
            using var app = new App(true, true);
            OpenBiplane();
            var trainings = Titles(Trainings);
            // Titled turns the shown title into the item's path, so the test does not depend on
            // the order of the list.
            Click(Titled("System Introduction"), 2f);
            var loaded = (SceneManager.GetSceneByName("SystemIntroduction").isLoaded, Text(Module + "/title"));
            Click(Back, 2f);
            var left = SceneManager.GetSceneByName("SystemIntroduction").isLoaded;
            // The second Back returns from the training list to the product list, where the item's
            // start button must show.
            Click(Back);
            var list = Shown(Biplane + "/StartButton");
            Click("Canvas/SoftwareUpdate/No");
            // Moving to the site planner and choosing a context must show Back with no breadcrumb
            // item left over from the product path.
            Click("Canvas/NavigationBar/LoggedIn/SitePlanner", 2f);
            Click("Canvas/Contexts/CustomerArea", 2f);

            Assert.Equal(new[] { "Simulation", "System Introduction" }, trainings.Order());
            Assert.Equal((true, "Overview"), loaded);
            Assert.False(left);
            Assert.True(list);
            Assert.True(Shown(Back));
            Assert.False(Shown("Canvas/SecondaryNavigation/Container/SelectableItemView(Clone)"));
        }

        [Fact]
        public void AModulesHotspotsShowTheirTextsAndLeadFromScreenToScreen()
        {
            using var app = new App(true, true);
            OpenBiplane();
            Click(Titled("System Introduction"), 2f);
            Click(Module);
            var first = Hotspots();
            Click(Hotspot("Information"));
            var information = (Text(Box + "/title"), Text(Box + "/description"), Shown(Box + "/ScreenButton"));
            // The forward hotspot fills the box with its own title and text; the box's screen
            // button then moves to the next screen and closes the box.
            Click(Hotspot("ForwardNavigation"));
            var forward = (Text(Box + "/title"), Text(Box + "/description"));
            Click(Box + "/ScreenButton");
            var second = Hotspots();
            Click(Hotspot("BackwardNavigation"));

            Assert.Equal(new[] { "Information at (0.30, 0.60)", "ForwardNavigation at (0.70, 0.40)" }, first);
            Assert.Equal(("Detector", "Receives the X-rays.", false), information);
            Assert.Equal(("Control panel", "Open the control panel."), forward);
            Assert.False(Shown(Box));
            Assert.Equal(new[] { "Information at (0.50, 0.50)", "BackwardNavigation at (0.10, 0.10)" }, second);
            // Going back through the backward hotspot must show the first screen's hotspots again,
            // and leaving with Back must remove all of them.
            Assert.Equal(first, Hotspots());
            Click(Back, 2f);
            Assert.Empty(Hotspots());
        }

        // Jobs 15 and 25: the Simulation training of Floor F4, Multitom R3 and Pheno P5, each device moved by its control unit.
        [Fact]
        public void EachDevicesSimulationLoadsItsSceneWhoseControlsMoveItsAxes()
        {
            using var app = new App(true, true);
            Click("Canvas/Dashboard/Products", 2f);
            // Each tuple gives an item index, console commands for Program.Execute separated by
            // newlines, and the path of the axis that those controls must move.
            var moved = new[]
            {
                ("[3]", "drag ControlUnit/ArmStick 0 100 1", "FloorSystem/FloorArm/LowerSwivel/UpperSwivel/ArcRotation/ArcTilt"),
                ("[4]", "click ControlUnit/tubeUnit\ndrag ControlUnit/moveLeftX 0 0 1", "MultitomRaxSystem/MultitomRax/TubeYellow"),
                ("[5]", "drag ControlUnit/ArmStick 0 100 1", "PhenoSystem/PhenoArm/TranslationX/TranslationZ/TranslationY/Swivel/LaoRao/CranCaud")
            }.Select(device =>
            {
                Download(Items + device.Item1);
                Click(Items + device.Item1 + "/StartButton");
                Click(Trainings, 2f);
                // Each line runs as one command; the second device's tube unit is clicked before
                // its drag.
                foreach (var line in device.Item2.Split('\n')) Program.Execute(line);
                // The axis position is read before leaving, since two Backs return to the product
                // list for the next device.
                var position = ScreenDump.Find(device.Item3).GetComponent<IAxis>().CurrentPosition;
                Click(Back, 2f);
                Click(Back);
                return position;
            }).ToArray();

            // Each device's axis must have moved past 0.52 after its controls were used.
            Assert.All(moved, position => Assert.True(position > 0.52f));
        }

        // A simulation's view camera on its dolly (Floor F4's), dragged over the view (the update and feedback dialogs closed
        // first): sideways along its path, then up in height, up to its limit (1.5 m).
        [Fact]
        public void ADragOverASimulationsViewMovesItsCameraAlongItsPathAndInHeight()
        {
            using var app = new App(true, true);
            Click("Canvas/SoftwareUpdate/No");
            Click("Canvas/FeedbackDialog/CancelButton");
            Click("Canvas/Dashboard/Products", 2f);
            Download(Items + "[3]");
            Click(Items + "[3]/StartButton");
            Click(Trainings, 2f);
            // Positions are compared as Vector3.ToString text with two decimals, so the sideways
            // move and the height clamped at 1.50 match exactly.
            var positions = new[] { "drag SimulationCamera -64 0 1", "drag SimulationCamera 0 -1080 1" }
                .Select(drag => { Program.Execute(drag); return ScreenDump.Find("SimulationCamera").transform.position.ToString(); }).ToArray();

            Assert.Equal(new[] { "(1.00, 1.25, -4.00)", "(1.00, 1.50, -4.00)" }, positions);
        }

        // Download and confirmation; the progress bar's fill at each frame until the item can be started.
        private static List<float> Download(string item)
        {
            Click(item + "/DownloadButton");
            Click(Confirm, 0f);
            var fills = new List<float>();
            Assert.True(Engine.RunUntil(() =>
            {
                // A fill is recorded only in frames where the progress row is shown, so the list
                // stays empty if the row is never seen.
                if (Shown(item + "/LoadingProgress")) fills.Add(ScreenDump.Find(item + "/LoadingProgress/Fill").GetComponent<Image>().fillAmount);
                // The wait ends when the start button shows, meaning the item is installed.
                return Shown(item + "/StartButton");
            }));
            return fills;
        }

        private static void OpenBiplane()
        {
            Click("Canvas/Dashboard/Products", 2f);
            Download(Biplane);
            Click(Biplane + "/StartButton");
        }

        // The server's Biplane X1 at 1.1.0.
        private static void NewerVersion(App app) =>
            File.WriteAllText(Path.Combine(app.Backend.Data, "eg", "devices", "1", "versions.json"), @"{ ""ID"": 11, ""Name"": ""1.1.0"", ""AppVersion"": 1000000 }");

        // The hotspots shown, as the screen dump describes them.
        private static string[] Hotspots() =>
            ScreenDump.Dump().Split('\n').Select(l => Regex.Match(l, @"hotspot (\w+ at \(.*?\))")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToArray();

        // The titles of the items shown under the path, and the item a title names.
        private static string[] Titles(string items) =>
            ScreenDump.Dump().Split('\n').Select(l => Regex.Match(l, "^" + Regex.Escape(items) + @"\S*/title: text '(.*)'$")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToArray();

        /// <summary>
        /// Keeps the path before "/title:" on the single dump line that ends with that title's
        /// text; Single throws if no line, or more than one, shows it.
        /// </summary>
        private static string Titled(string title) => ScreenDump.Dump().Split('\n').Single(l => l.EndsWith($"/title: text '{title}'")).Split("/title:")[0];

        /// <summary>
        /// Returns the text before the first colon on the only dump line that names that hotspot
        /// type; a type shown twice makes Single throw.
        /// </summary>
        private static string Hotspot(string type) =>
            ScreenDump.Dump().Split('\n').Single(l => l.Contains("hotspot " + type)).Split(':')[0];
    }
}
