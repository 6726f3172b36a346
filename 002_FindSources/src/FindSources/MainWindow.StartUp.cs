/*
 * Starts the main window: it runs the licence gate and ends the process if the gate still fails,
 * prepares the database and its single group row, and wires Loaded and Closed. Loaded shows a
 * Loading window and queues StartUp, which starts the two source finders, opens one comms line per
 * group slot with that slot's stored members, and fills the source list from PublicSources. The
 * talk handlers later reach a slot's line through CommsLineOf, and Closed disposes the finders and
 * every line that was opened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using FindSources.Models;
using HelloWorld;
using NewTek.NDI.WPF;
using TelroVio;
using TelroVio.Models;
using WindowsMicAudio;

namespace FindSources
{
    /// <summary>
    /// The main window's state and start-up: the licence gate, the database, source discovery and
    /// the six group comms lines.
    /// </summary>
    public partial class MainWindow : Window
    {
        DbCreator db = new DbCreator();
        ObservableCollection<Grp_Src> grps = new ObservableCollection<Grp_Src>();
        List<Comms_Grp> grpNameList = new List<Comms_Grp>();
        // The group slot being edited, and the slots that side one and side two follow.
        string Del_Grp;
        string Grp_One;
        string Grp_Two;
        // "off" while that side's microphone is on.
        string Grp_One_talk;
        string Grp_Two_talk;
        List<string> lstgpOne = new List<string>();
        List<string> lstgpTwo = new List<string>();
        List<NDISource> myItemList;
        List<GrpList> grpItemList;
        List<GrpList> grpOneItemList;
        List<GrpList> grpTwoItemList;
        List<ReceiveView> bd_Comms = new List<ReceiveView>();
        List<ReceiveView> bd_Studio = new List<ReceiveView>();
        List<ReceiveView> bd_Comms_two = new List<ReceiveView>();
        List<ReceiveView> bd_Studio_two = new List<ReceiveView>();
        List<Grp_One> grp_One = new List<Grp_One>();
        List<Grp_Two> grp_Two = new List<Grp_Two>();
        List<ReceiveViewBorder> m_previewBorders = new List<ReceiveViewBorder>();
        PublicSources PublicSources;
        bool m_skipNextLeftClick;
        AddGroup add;
        // One comms line for each group slot GrpID_0 to GrpID_5.
        MicDeviceAudio receiver_Comms_zero;
        MicDeviceAudio receiver_Comms_one;
        MicDeviceAudio receiver_Comms_two;
        MicDeviceAudio receiver_Comms_three;
        MicDeviceAudio receiver_Comms_four;
        MicDeviceAudio receiver_Comms_five;
        Find_Sources findSources = new Find_Sources();
        Find_Public_Sources findPublicSources = new Find_Public_Sources();
        /// <summary>
        /// Created in MainWindow_Loaded; StartUp closes it once its work is done.
        /// </summary>
        Loading loading;

        public MainWindow()
        {
            InitializeComponent();

            // The licence gate: the program ends unless the product is activated or on trial.
            if (HWorld.DNA_MD5_Check() != 0)
                Process.GetCurrentProcess().Kill();
            // When the first check fails, DNA_ProtectionOK_SOURCE is given this window and the
            // check runs again; only a second failure kills the process.
            if (HWorld.DNA_ProtectionOK_API() != 0)
            {
                HWorld.DNA_ProtectionOK_SOURCE(this);
                if (HWorld.DNA_ProtectionOK_API() != 0)
                    Process.GetCurrentProcess().Kill();
            }
            ShowLicence();

            // The file, the connection and the tables are made in this order before the
            // Comms_Group check below queries them.
            db.createDbFile();
            db.createDbConnection();
            db.createTables();
            // Every group slot lives in one Comms_Group row; an empty slot holds the text 'null'.
            if (db.checkIfTableConatinsName("Comms_Group").Count == 0)
                db.executeQuery("INSERT INTO Comms_Group(GrpID_0, GrpID_1, GrpID_2, GrpID_3, GrpID_4, GrpID_5) values('null', 'null', 'null', 'null', 'null', 'null')");

            // The image starts white, which MainViewerVolumeImage_MouseDown reads as volume off.
            MainViewerVolumeImage mainViewerVolume = new MainViewerVolumeImage(MainViewer) { Source = Resource_Icon_Volume_White, Width = 20, Height = 20 };
            mainViewerVolume.MouseDown += MainViewerVolumeImage_MouseDown;
            MainViewerBar.Children.Add(mainViewerVolume);
            GroupOneTalkImage.Source = Resource_Icon_Group1_Talk_InActive;
            GroupTwoTalkImage.Source = Resource_Icon_Group2_Talk_InActive;

            // Discovery and the comms lines start from Loaded rather than here, and Closed
            // releases them.
            Loaded += MainWindow_Loaded;
            Closed += MainWindow_Closed;
        }

        /// <summary>
        /// Shows the trial banner with its expiry date, or hides it once the product is activated.
        /// </summary>
        public void ShowLicence()
        {
            // An EVAL_CODE of "1" is the trial case; ParseExact throws if EXPIRY_DATE does not
            // match MM/dd/yyyy exactly, and the label spells the month out in full.
            if (softworkz.DNA.DNA_Param("EVAL_CODE") == "1")
            {
                header.Visibility = Visibility.Visible;
                act.Visibility = Visibility.Visible;
                DateTime date = DateTime.ParseExact(softworkz.DNA.DNA_Param("EXPIRY_DATE"), "MM/dd/yyyy", null);
                trial.Content = "Free 14 day trial expires on " + date.Day + " " + date.ToString("MMMM") + " " + date.Year;
            }
            else
            {
                header.Visibility = Visibility.Collapsed;
                act.Visibility = Visibility.Collapsed;
                // Only this branch touches deact; the trial branch leaves its visibility as it
                // was.
                deact.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The Loading animation covers the window while discovery starts and the lists are filled.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            loading = new Loading(this);
            loading.Show();
            // Background priority is below rendering, so the dispatcher can draw the Loading
            // window before StartUp's calls run on the UI thread.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(StartUp));
        }

        private void StartUp()
        {
            findSources.GetSourceList();
            findPublicSources.GetPublicSourceList();

            // Slot order matters: CommsLineOf maps GrpID_N to the Nth of these fields, in this
            // same order.
            receiver_Comms_zero = CommsLine("GrpID_0");
            receiver_Comms_one = CommsLine("GrpID_1");
            receiver_Comms_two = CommsLine("GrpID_2");
            receiver_Comms_three = CommsLine("GrpID_3");
            receiver_Comms_four = CommsLine("GrpID_4");
            receiver_Comms_five = CommsLine("GrpID_5");

            RefreshList();
            // grps is replaced by the PublicSources rows, which DisplaySources then shows in lst.
            grps = db.checkIfSourceTableContainsData("PublicSources");
            DisplaySources(grps);
            loading.Close();
        }

        /// <summary>
        /// A group's comms line, with the comms sources of the group's stored members.
        /// </summary>
        private MicDeviceAudio CommsLine(string grp)
        {
            // Members are the sources whose flag in this slot's column is exactly 'True', and each
            // is added to the line before recording starts.
            MicDeviceAudio line = new MicDeviceAudio(true, 200);
            foreach (Rec_Grp member in db.checkIfReceiveGroup(grp))
                line.BD_Group(grp, member.Name, true);
            line.StartRecording();
            return line;
        }

        private MicDeviceAudio CommsLineOf(string grp)
        {
            // The slot name's last character is the index: "GrpID_3" gives 3 and so
            // receiver_Comms_three. A name whose last character is not a digit from 0 to 5 throws,
            // either from int.Parse or from the array index.
            MicDeviceAudio[] lines = { receiver_Comms_zero, receiver_Comms_one, receiver_Comms_two, receiver_Comms_three, receiver_Comms_four, receiver_Comms_five };
            return lines[int.Parse(grp.Substring(grp.Length - 1))];
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // A finder is disposed only while it is alive, and ?. skips any line that is still
            // null, as happens when the window closes before StartUp has run.
            if (findSources.IsAlive())
                findSources.DisposeFinder();
            if (findPublicSources.IsAlive())
                findPublicSources.DisposeFinder();
            foreach (MicDeviceAudio line in new[] { receiver_Comms_zero, receiver_Comms_one, receiver_Comms_two, receiver_Comms_three, receiver_Comms_four, receiver_Comms_five })
                line?.Dispose();
        }

        /// <summary>
        /// Shows the stored sources in lst by the same rule as Refresh.
        /// </summary>
        public void DisplaySources(ObservableCollection<Grp_Src> grps)
        {
            // lst is cleared first so that repeated calls replace the list rather than add to it;
            // UpdateList receives each row's six slot flags and its comms name.
            lst.Items.Clear();
            foreach (Grp_Src item in grps)
            {
                UpdateList(item.GrpID_0, item.GrpID_1, item.GrpID_2, item.GrpID_3, item.GrpID_4, item.GrpID_5, item.CommsSN);
            }
        }

        private void DeActivate_Click(object sender, RoutedEventArgs e)
        {
            // The deactivation window receives the activation code stored with the licence.
            DeActivate deactivate = new DeActivate(softworkz.DNA.DNA_Param("ACTIVATION_CODE"));
            deactivate.Show();
        }

        private void MainViewerVolumeImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MainViewerVolumeImage volumeImage = sender as MainViewerVolumeImage;
            // The image's Source doubles as its state: white means off, so a click turns volume on
            // and shows green, and the next click reverses both.
            if (volumeImage.Source == Resource_Icon_Volume_White)
            {
                volumeImage.Source = Resource_Icon_Volume_Green;
                volumeImage.volumeEnabled();
            }
            else
            {
                volumeImage.Source = Resource_Icon_Volume_White;
                volumeImage.volumeDisabled();
            }
        }

        /// <summary>
        /// Switches the microphone of the group that side one follows.
        /// </summary>
        private void GroupOneTalk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Nothing happens until side one follows a slot.
            if (string.IsNullOrEmpty(Grp_One))
                return;
            // Grp_One_talk starts null, which is not "off", so the first click sets it to "off",
            // sets mic_play to true and shows the active icon; the next click reverses all three.
            bool talk = Grp_One_talk != "off";
            Grp_One_talk = talk ? "off" : "on";
            CommsLineOf(Grp_One).mic_play = talk;
            GroupOneTalkImage.Source = talk ? Resource_Icon_Group1_Talk_Active : Resource_Icon_Group1_Talk_InActive;
        }

        private void GroupTwoTalk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This is the same toggle as side one, acting on Grp_Two and Grp_Two_talk.
            if (string.IsNullOrEmpty(Grp_Two))
                return;
            bool talk = Grp_Two_talk != "off";
            Grp_Two_talk = talk ? "off" : "on";
            CommsLineOf(Grp_Two).mic_play = talk;
            GroupTwoTalkImage.Source = talk ? Resource_Icon_Group2_Talk_Active : Resource_Icon_Group2_Talk_InActive;
        }
    }
}
