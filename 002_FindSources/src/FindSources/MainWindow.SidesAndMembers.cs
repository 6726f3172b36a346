/*
 * Manages the two side panels and group membership for six groups named "GrpID_0" to "GrpID_5",
 * each tied to its own receiver (receiver_Comms_zero to receiver_Comms_five). Clicking a group
 * name picks the group for side one or side two. The previous group's receiver is muted unless the
 * other side still shows it, and nextSelectedOne or nextSelectedTwo may then switch the new
 * group's receiver back on. The checkbox handlers act on the group named by Del_Grp. They write
 * membership into PublicSources as the text 'True' or 'False', pass the change to that group's
 * receiver through BD_Group, and add or remove source panels on any side that shows the group.
 * Selected_Group rebuilds the list of sources that Del_Grp's group can hold, using the same
 * 'True'/'False' text.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using Lib = NewTek.NDI;
using System.Data.SQLite;
using System.Linq;
using System.ComponentModel.Design.Serialization;
using System.Net.NetworkInformation;
using System.Windows;
using TelroVio.Models;
using FindSources.Models;
using System.Net.Sockets;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace FindSources
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Runs when a side-one group label is clicked. lstgpOne holds the group this side showed
        /// before the click (at most one entry), and Grp_One gets the new one. Nothing here
        /// compares old and new, so clicking the group already shown still goes through the
        /// mute-then-reselect path below.
        /// </summary>
        private void TextBlock_MouseDown_GroupOne(object sender, MouseButtonEventArgs e)
        {
            // The label's Tag must hold the group id; a sender that is not a TextBlock, or a null
            // Tag, throws on the next line before any state changes.
            TextBlock ctrl = sender as TextBlock;  
            // Grp_One is overwritten before the checks, so below lstgpOne[0] is this side's
            // previous group while Grp_Two is the other side's current one.
            Grp_One = ctrl.Tag.ToString();
            // First pick for this side: the id is only recorded, no receiver is muted and
            // nextSelectedOne is not called, but Selected_Group_One still runs at the end.
            if (lstgpOne.Count() == 0)
            {
                lstgpOne.Add(Grp_One);
            }
            else
            {
                // The branch is chosen by the previous group, because that group's receiver may
                // need muting. An id matching none of the six leaves lstgpOne unchanged and calls
                // neither muting nor nextSelectedOne.
                if (lstgpOne[0].Contains("GrpID_0"))
                {
                    // With no group on side two, nothing else is listening to the previous group,
                    // so its receiver is muted outright.
                    if (string.IsNullOrEmpty(Grp_Two))
                    {
                        receiver_Comms_zero.mic_play = false;
                    }
                    else
                    {
                        // Mute only when side two is not on the same group. Example: side one
                        // moves from "GrpID_0" to "GrpID_3" while side two shows "GrpID_0";
                        // "GrpID_0".Contains("GrpID_0") is true, so receiver_Comms_zero keeps
                        // playing.
                        if (!lstgpOne[0].Contains(Grp_Two))
                        {
                            receiver_Comms_zero.mic_play = false;
                        }
                    }

                    // Remove takes out the first equal entry, which here is index 0, so the list
                    // keeps exactly one entry after the Add below.
                    lstgpOne.Remove(lstgpOne[0]);
                    lstgpOne.Add(Grp_One);
                    // Called after the list update so the new group's receiver is judged with
                    // Grp_One_talk. Example: reclicking "GrpID_0" with side two empty first mutes
                    // receiver_Comms_zero, then turns it back on only if Grp_One_talk contains
                    // "off".
                    nextSelectedOne(Grp_One);
                }
                else if (lstgpOne[0].Contains("GrpID_1"))
                {
                    if (string.IsNullOrEmpty(Grp_Two))
                    {
                        receiver_Comms_one.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpOne[0].Contains(Grp_Two))
                        {
                            receiver_Comms_one.mic_play = false;
                        }
                    }
                    lstgpOne.Remove(lstgpOne[0]);
                    lstgpOne.Add(Grp_One);
                    nextSelectedOne(Grp_One);
                }
                else if (lstgpOne[0].Contains("GrpID_2"))
                {
                    if (string.IsNullOrEmpty(Grp_Two))
                    {
                        receiver_Comms_two.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpOne[0].Contains(Grp_Two))
                        {
                            receiver_Comms_two.mic_play = false;
                        }
                    }
                    lstgpOne.Remove(lstgpOne[0]);
                    lstgpOne.Add(Grp_One);
                    nextSelectedOne(Grp_One);
                }
                else if (lstgpOne[0].Contains("GrpID_3"))
                {
                    if (string.IsNullOrEmpty(Grp_Two))
                    {
                        receiver_Comms_three.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpOne[0].Contains(Grp_Two))
                        {
                            receiver_Comms_three.mic_play = false;
                        }
                    }
                    lstgpOne.Remove(lstgpOne[0]);
                    lstgpOne.Add(Grp_One);
                    nextSelectedOne(Grp_One);
                }
                else if (lstgpOne[0].Contains("GrpID_4"))
                {
                    if (string.IsNullOrEmpty(Grp_Two))
                    {
                        receiver_Comms_four.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpOne[0].Contains(Grp_Two))
                        {
                            receiver_Comms_four.mic_play = false;
                        }
                    }
                    lstgpOne.Remove(lstgpOne[0]);
                    lstgpOne.Add(Grp_One);
                    nextSelectedOne(Grp_One);
                }
                else if (lstgpOne[0].Contains("GrpID_5"))
                {
                    if (string.IsNullOrEmpty(Grp_Two))
                    {
                        receiver_Comms_five.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpOne[0].Contains(Grp_Two))
                        {
                            receiver_Comms_five.mic_play = false;
                        }
                    }
                    lstgpOne.Remove(lstgpOne[0]);
                    lstgpOne.Add(Grp_One);
                    nextSelectedOne(Grp_One);
                }             
            }
            // Runs on every click, including the first one that only recorded the id.
            Selected_Group_One();
        }

        /// <summary>
        /// Method to change the speaker when user either changes the Group or Studio
        /// </summary>
        /// <param name="grp"></param>
        public void nextSelectedOne(string grp)
        {
            // Only turns a receiver on, never off. When Grp_One_talk is null or empty, or lacks
            // "off", the receiver stays as the caller left it, which after a group change is
            // usually muted. The first id found in the order 0 to 5 wins.
            if (! string.IsNullOrEmpty(Grp_One_talk))
            {
                if (grp.Contains("GrpID_0") && Grp_One_talk.Contains("off"))
                {
                    // Example: grp "GrpID_0" with Grp_One_talk containing "off" sets
                    // receiver_Comms_zero.mic_play to true.
                    receiver_Comms_zero.mic_play = true;
                }
                else if (grp.Contains("GrpID_1") && Grp_One_talk.Contains("off"))
                {
                    receiver_Comms_one.mic_play = true;
                }
                else if (grp.Contains("GrpID_2") && Grp_One_talk.Contains("off"))
                {
                    receiver_Comms_two.mic_play = true;
                }
                else if (grp.Contains("GrpID_3") && Grp_One_talk.Contains("off"))
                {
                    receiver_Comms_three.mic_play = true;
                }
                else if (grp.Contains("GrpID_4") && Grp_One_talk.Contains("off"))
                {
                    receiver_Comms_four.mic_play = true;
                }
                else if (grp.Contains("GrpID_5") && Grp_One_talk.Contains("off"))

                {
                    receiver_Comms_five.mic_play = true;
                }
            }
        }

        /// <summary>
        /// Side-two counterpart of nextSelectedOne. It reads Grp_Two_talk instead of Grp_One_talk
        /// and is called from TextBlock_MouseDown_GroupTwo after lstgpTwo has been updated.
        /// </summary>
        public void nextSelectedTwo(string grp)
        {
            if (! string.IsNullOrEmpty(Grp_Two_talk))
            {
                // The same "off" test decides each branch, so a Grp_Two_talk without "off" leaves
                // every receiver untouched.
                if (grp.Contains("GrpID_0") && Grp_Two_talk.Contains("off"))
                {
                    receiver_Comms_zero.mic_play = true;
                }
                else if (grp.Contains("GrpID_1") && Grp_Two_talk.Contains("off"))
                {
                    receiver_Comms_one.mic_play = true;
                }
                else if (grp.Contains("GrpID_2") && Grp_Two_talk.Contains("off"))
                {
                    receiver_Comms_two.mic_play = true;
                }
                else if (grp.Contains("GrpID_3") && Grp_Two_talk.Contains("off"))
                {
                    receiver_Comms_three.mic_play = true;
                }
                else if (grp.Contains("GrpID_4") && Grp_Two_talk.Contains("off"))
                {
                    receiver_Comms_four.mic_play = true;
                }
                else if (grp.Contains("GrpID_5") && Grp_Two_talk.Contains("off"))

                {
                    receiver_Comms_five.mic_play = true;
                }
            }
        }

        /// <summary>
        /// Mirror of the side-one click handler. lstgpTwo holds side two's previous group, and
        /// Grp_One plays the role of the other side when deciding whether to mute.
        /// </summary>
        private void TextBlock_MouseDown_GroupTwo(object sender, MouseButtonEventArgs e)
        {
            TextBlock ctrl = sender as TextBlock;   
            // As on side one, the Tag must be the group id; the new value replaces Grp_Two before
            // the previous group in lstgpTwo is examined.
            Grp_Two = ctrl.Tag.ToString();

            // First pick for side two: the id is recorded with no muting and no call to
            // nextSelectedTwo.
            if (lstgpTwo.Count() == 0)
            {
                lstgpTwo.Add(Grp_Two);
            }
            else
            {
                // The branch follows the previous side-two group. An id outside the six leaves
                // lstgpTwo as it was.
                if (lstgpTwo[0].Contains("GrpID_0"))
                {

                    // Side one shows nothing, so the previous group's receiver is muted.
                    if (string.IsNullOrEmpty(Grp_One))
                    {
                        receiver_Comms_zero.mic_play = false;
                    }
                    else
                    {
                        // Kept playing when side one still shows the group side two is leaving.
                        if (!lstgpTwo[0].Contains(Grp_One))
                        {
                            receiver_Comms_zero.mic_play = false;
                        }
                    }

                    // Replaces the single entry so lstgpTwo still holds exactly one id.
                    lstgpTwo.Remove(lstgpTwo[0]);
                    lstgpTwo.Add(Grp_Two);
                    // May switch the new group's receiver on, depending on Grp_Two_talk.
                    nextSelectedTwo(Grp_Two);
                }
                else if (lstgpTwo[0].Contains("GrpID_1"))
                {
                    if (string.IsNullOrEmpty(Grp_One))
                    {
                        receiver_Comms_one.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpTwo[0].Contains(Grp_One))
                        {
                            receiver_Comms_one.mic_play = false;
                        }
                    }
                    lstgpTwo.Remove(lstgpTwo[0]);
                    lstgpTwo.Add(Grp_Two);
                    nextSelectedTwo(Grp_Two);
                }
                else if (lstgpTwo[0].Contains("GrpID_2"))
                {
                    if (string.IsNullOrEmpty(Grp_One))
                    {
                        receiver_Comms_two.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpTwo[0].Contains(Grp_One))
                        {
                            receiver_Comms_two.mic_play = false;
                        }
                    }
                    lstgpTwo.Remove(lstgpTwo[0]);
                    lstgpTwo.Add(Grp_Two);
                    nextSelectedTwo(Grp_Two);
                }
                else if (lstgpTwo[0].Contains("GrpID_3"))
                {
                    if (string.IsNullOrEmpty(Grp_One))
                    {
                        receiver_Comms_three.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpTwo[0].Contains(Grp_One))
                        {
                            receiver_Comms_three.mic_play = false;
                        }
                    }
                    lstgpTwo.Remove(lstgpTwo[0]);
                    lstgpTwo.Add(Grp_Two);
                    nextSelectedTwo(Grp_Two);
                }
                else if (lstgpTwo[0].Contains("GrpID_4"))
                {
                    if (string.IsNullOrEmpty(Grp_One))
                    {
                        receiver_Comms_four.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpTwo[0].Contains(Grp_One))
                        {
                            receiver_Comms_four.mic_play = false;
                        }
                    }
                    lstgpTwo.Remove(lstgpTwo[0]);
                    lstgpTwo.Add(Grp_Two);
                    nextSelectedTwo(Grp_Two);
                }
                else if (lstgpTwo[0].Contains("GrpID_5"))
                {
                    if (string.IsNullOrEmpty(Grp_One))
                    {
                        receiver_Comms_five.mic_play = false;
                    }
                    else
                    {
                        if (!lstgpTwo[0].Contains(Grp_One))
                        {
                            receiver_Comms_five.mic_play = false;
                        }
                    }
                    lstgpTwo.Remove(lstgpTwo[0]);
                    lstgpTwo.Add(Grp_Two);
                    nextSelectedTwo(Grp_Two);
                }
            }
            // Runs after every side-two click, including the first.
            Selected_Group_Two();
        }

        /// <summary>
        /// Adds the checked source, named by the checkbox Content, to the group in Del_Grp. It
        /// checks the group size, writes the row, informs that group's receiver, and adds a panel
        /// to each side currently showing the group. A Del_Grp matching none of the six ids does
        /// nothing.
        /// </summary>
        private void chkItem_Checked(object sender, RoutedEventArgs e)
        {
            string strUpdate;
            // The binding that shows a member also raises this, before the box is loaded.
            if (!((CheckBox)sender).IsLoaded) return;

            // The cast throws if the sender is not a CheckBox; the guard above already used the
            // same cast.
            CheckBox ctrl = (CheckBox)sender;
            try
            {
                // Del_Grp is read inside the try, so a null Del_Grp throws here and lands in the
                // catch, which shows "Please Select a Group".
                if (Del_Grp.Contains("GrpID_0"))
                {
                    // The count is read before this row is written, so it covers the members
                    // already stored. Example: 5 members gives 5 > 5 false and the source becomes
                    // the sixth; 6 members gives true and the source is refused.
                    if (! (db.checkIfReceiveGroup("GrpID_0").Count() > 5))
                    {
                        ctrl.IsChecked = true;               
                        // Builds for example Update PublicSources set GrpID_0 = 'True' where
                        // CommsSN = ('Cam 1'). Each single quote in the name is doubled, so Cam
                        // 'A' becomes 'Cam ''A'''. bool.ToString() gives "True", the text
                        // Selected_Group later looks for.
                        strUpdate = "Update " + "PublicSources" + " set " + "GrpID_0" + " = '" + true.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                        // The row is written before the receiver and the panels are touched, so a
                        // database failure skips them and goes to the catch.
                        db.fillTable(strUpdate);
                       
                        // Passes the membership change to this group's own receiver; true marks an
                        // addition, matching the false passed on uncheck.
                        receiver_Comms_zero.BD_Group("GrpID_0", ctrl.Content.ToString(), true);

                        //to add stackpanel to grp_One
                        if (Grp_One != null && Grp_One.Contains("GrpID_0"))
                        {
                            // Built only when side one shows this group; Video_Src looks up the
                            // source's video by its name for the panel.
                            StackPanel gpl = GetStackPanelGroupOne(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_0");
                            gpl.Background = new ImageBrush(Resource_Background);
                            GroupOneStackPanel.Children.Add(gpl);
                        }

                        //to add stackpanel to grp_Two
                        if (Grp_Two != null && Grp_Two.Contains("GrpID_0"))
                        {
                            // Side two is checked independently, so when both sides show the group
                            // each gets its own panel.
                            StackPanel gpr = GetStackPanelGroupTwo(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_0");
                            gpr.Background = new ImageBrush(Resource_Background);
                            GroupTwoStackPanel.Children.Add(gpr);
                        }
                    }
                    else
                    {
                        // Over the limit: the box is cleared and nothing is written, so the stored
                        // group stays at its current size.
                        ctrl.IsChecked = false;
                        Messages M = new Messages();
                        M.Message.Content = "Maximum 6 sources in a Group";
                        M.ShowDialog();
                    }
                }
                else if (Del_Grp.Contains("GrpID_1"))
                {                    
                    // Same limit of six for "GrpID_1"; unlike the "GrpID_0" branch, IsChecked is
                    // not set again here.
                    if (!(db.checkIfReceiveGroup("GrpID_1").Count() > 5))
                    {                       
                        // Same update, with column GrpID_1 set to 'True'.
                        strUpdate = "Update " + "PublicSources" + " set " + "GrpID_1" + " = '" + true.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                        db.fillTable(strUpdate);
                        
                        // Informs receiver_Comms_one of the addition.
                        receiver_Comms_one.BD_Group("GrpID_1", ctrl.Content.ToString(), true);
                        //to add stackpanel to grp_One
                        if (Grp_One != null && Grp_One.Contains("GrpID_1"))
                        {
                            // Panel for side one when it shows "GrpID_1".
                            StackPanel gpl = GetStackPanelGroupOne(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_1");
                            gpl.Background = new ImageBrush(Resource_Background);
                            GroupOneStackPanel.Children.Add(gpl);
                        }


                        //to add stackpanel to grp_Two
                        if (Grp_Two != null && Grp_Two.Contains("GrpID_1"))
                        {
                            // Panel for side two when it shows "GrpID_1".
                            StackPanel gpr = GetStackPanelGroupTwo(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_1");
                            gpr.Background = new ImageBrush(Resource_Background);
                            GroupTwoStackPanel.Children.Add(gpr);
                        }
                    }
                    else
                    {
                        // Refused: the box is cleared and the limit message is shown.
                        ctrl.IsChecked = false;
                        Messages M = new Messages();
                        M.Message.Content = "Maximum 6 sources in a Group";
                        M.ShowDialog();
                    }
                }
                else if (Del_Grp.Contains("GrpID_2"))
                {          
                    // Same limit check for "GrpID_2".
                    if (!(db.checkIfReceiveGroup("GrpID_2").Count() > 5))
                    {     
                        // Writes 'True' into column GrpID_2 for this source.
                        strUpdate = "Update " + "PublicSources" + " set " + "GrpID_2" + " = '" + true.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                        db.fillTable(strUpdate);
                        
                        // Informs receiver_Comms_two.
                        receiver_Comms_two.BD_Group("GrpID_2", ctrl.Content.ToString(), true);                       
                        //to add stackpanel to grp_One
                        if (Grp_One != null && Grp_One.Contains("GrpID_2"))
                        {
                            StackPanel gpl = GetStackPanelGroupOne(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_2");
                            gpl.Background = new ImageBrush(Resource_Background);
                            GroupOneStackPanel.Children.Add(gpl);
                        }


                        //to add stackpanel to grp_Two
                        if (Grp_Two != null && Grp_Two.Contains("GrpID_2"))
                        {
                            StackPanel gpr = GetStackPanelGroupTwo(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_2");
                            gpr.Background = new ImageBrush(Resource_Background);
                            GroupTwoStackPanel.Children.Add(gpr);
                        }
                    }
                    else
                    {
                        ctrl.IsChecked = false;
                        Messages M = new Messages();
                        M.Message.Content = "Maximum 6 sources in a Group";
                        M.ShowDialog();
                    }
                }
                else if (Del_Grp.Contains("GrpID_3"))
                {                    
                    // Same limit check for "GrpID_3".
                    if (!(db.checkIfReceiveGroup("GrpID_3").Count() > 5))
                    {                        
                        // Writes 'True' into column GrpID_3.
                        strUpdate = "Update " + "PublicSources" + " set " + "GrpID_3" + " = '" + true.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                        db.fillTable(strUpdate);
                       
                        // Informs receiver_Comms_three.
                        receiver_Comms_three.BD_Group("GrpID_3", ctrl.Content.ToString(), true);                       
                        //to add stackpanel to grp_One
                        if (Grp_One != null && Grp_One.Contains("GrpID_3"))
                        {
                            StackPanel gpl = GetStackPanelGroupOne(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_3");
                            gpl.Background = new ImageBrush(Resource_Background);
                            GroupOneStackPanel.Children.Add(gpl);
                        }


                        //to add stackpanel to grp_Two
                        if (Grp_Two != null && Grp_Two.Contains("GrpID_3"))
                        {
                            StackPanel gpr = GetStackPanelGroupTwo(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_3");
                            gpr.Background = new ImageBrush(Resource_Background);
                            GroupTwoStackPanel.Children.Add(gpr);
                        }
                    }
                    else
                    {
                        ctrl.IsChecked = false;
                        Messages M = new Messages();
                        M.Message.Content = "Maximum 6 sources in a Group";
                        M.ShowDialog();
                    }
                }
                else if (Del_Grp.Contains("GrpID_4"))
                {                    
                    // Same limit check for "GrpID_4".
                    if (!(db.checkIfReceiveGroup("GrpID_4").Count() > 5))
                    {                       
                        // Writes 'True' into column GrpID_4.
                        strUpdate = "Update " + "PublicSources" + " set " + "GrpID_4" + " = '" + true.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                        db.fillTable(strUpdate);
                       
                        // Informs receiver_Comms_four.
                        receiver_Comms_four.BD_Group("GrpID_4", ctrl.Content.ToString(), true);                        
                        //to add stackpanel to grp_One
                        if (Grp_One != null && Grp_One.Contains("GrpID_4"))
                        {
                            StackPanel gpl = GetStackPanelGroupOne(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_4");                            
                            gpl.Background = new ImageBrush(Resource_Background);
                            GroupOneStackPanel.Children.Add(gpl);
                        }


                        //to add stackpanel to grp_Two
                        if (Grp_Two != null && Grp_Two.Contains("GrpID_4"))
                        {
                            StackPanel gpr = GetStackPanelGroupTwo(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_4");
                            gpr.Background = new ImageBrush(Resource_Background);
                            GroupTwoStackPanel.Children.Add(gpr);
                        }
                    }
                    else
                    {
                        ctrl.IsChecked = false;
                        Messages M = new Messages();
                        M.Message.Content = "Maximum 6 sources in a Group";
                        M.ShowDialog();
                    }
                }
                else if (Del_Grp.Contains("GrpID_5"))
                {                    
                    // Same limit check for "GrpID_5".
                    if (!(db.checkIfReceiveGroup("GrpID_5").Count() > 5))
                    {                        
                        // Writes 'True' into column GrpID_5.
                        strUpdate = "Update " + "PublicSources" + " set " + "GrpID_5" + " = '" + true.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                        db.fillTable(strUpdate);                        
                        // Informs receiver_Comms_five.
                        receiver_Comms_five.BD_Group("GrpID_5", ctrl.Content.ToString(), true);
                        //to add stackpanel to grp_One
                        if (Grp_One != null && Grp_One.Contains("GrpID_5"))
                        {
                            StackPanel gpl = GetStackPanelGroupOne(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_5");
                            gpl.Background = new ImageBrush(Resource_Background);
                            GroupOneStackPanel.Children.Add(gpl);
                        }

                        //to add stackpanel to grp_Two
                        if (Grp_Two != null && Grp_Two.Contains("GrpID_5"))
                        {
                            StackPanel gpr = GetStackPanelGroupTwo(db.Video_Src(ctrl.Content.ToString()), ctrl.Content.ToString(), "GrpID_5");
                            gpr.Background = new ImageBrush(Resource_Background);
                            GroupTwoStackPanel.Children.Add(gpr);
                        }
                    }
                    else
                    {
                        ctrl.IsChecked = false;
                        Messages M = new Messages();
                        M.Message.Content = "Maximum 6 sources in a Group";
                        M.ShowDialog();
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure in the steps above ends here, a null Del_Grp or a database error
                // alike, and each gets the same "Please Select a Group" message.
                Console.WriteLine(ex.Message);
                // Clears the box so it does not show a membership that may not have been stored.
                ctrl.IsChecked = false;
                Messages M = new Messages();
                M.Message.Content = "Please Select a Group";
                M.ShowDialog();
                // Reloads every source from PublicSources and redraws the list, so it again
                // matches what the table holds.
                grps = db.checkIfSourceTableContainsData("PublicSources");

                DisplaySources(grps);
            }
        }

        /// <summary>
        /// Removes the unchecked source from the group in Del_Grp. It writes 'False' to that
        /// group's column, informs the group's receiver, then takes down every matching source
        /// panel on both sides. There is no size check and no message. A Del_Grp matching none of
        /// the six ids does nothing.
        /// </summary>
        private void ChkItem_Unchecked(object sender, RoutedEventArgs e)
        {
            string strUpdate;
            // The binding that shows a member also raises this, before the box is loaded.
            if (!((CheckBox)sender).IsLoaded) return;

            CheckBox ctrl = (CheckBox)sender;
            try
            {
                // A null Del_Grp throws here and goes to the bare catch, which only reloads the
                // list.
                if (Del_Grp.Contains("GrpID_0"))
                {
                    // Same statement shape as in chkItem_Checked, with 'False'; for example
                    // GrpID_0 = 'False' where CommsSN = ('Cam 1').
                    strUpdate = "Update " + "PublicSources" + " set " + "GrpID_0" + " = '" + false.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                    db.fillTable(strUpdate);
                    
                    // false marks a removal for receiver_Comms_zero.
                    receiver_Comms_zero.BD_Group("GrpID_0", ctrl.Content.ToString(), false);

                    // Matches on Source only, not on group id, so every side-one entry with this
                    // name is taken down, whichever group built it.
                    foreach (var del in grp_One)
                    {
                        // The entry's Source is matched whole against the checkbox text.
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {
                            // Only the panel leaves the screen and the entry's two receivers are
                            // disposed. grp_One itself is not changed inside the foreach, which
                            // keeps the loop from throwing.
                            GroupOneStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();                           
                        }                        
                    }

                    // Same removal for side-two entries with the same name.
                    foreach (var del in grp_Two)
                    {
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {
                            GroupTwoStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();                          
                        }
                    }                
                }
                else if (Del_Grp.Contains("GrpID_1"))
                {
                    // Writes 'False' into column GrpID_1.
                    strUpdate = "Update " + "PublicSources" + " set " + "GrpID_1" + " = '" + false.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                    db.fillTable(strUpdate);

                    // Informs receiver_Comms_one of the removal.
                    receiver_Comms_one.BD_Group("GrpID_1", ctrl.Content.ToString(), false);

                    // Takes down side-one panels for this source and disposes their receivers.
                    foreach (var del in grp_One)
                    {                        
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {                            
                            GroupOneStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();
                        }
                    }

                    // Takes down side-two panels for this source.
                    foreach (var del in grp_Two)
                    {
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {
                            GroupTwoStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();                          
                        }
                    }
                }
                else if (Del_Grp.Contains("GrpID_2"))
                {
                    // Writes 'False' into column GrpID_2.
                    strUpdate = "Update " + "PublicSources" + " set " + "GrpID_2" + " = '" + false.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                    db.fillTable(strUpdate);

                    // Informs receiver_Comms_two.
                    receiver_Comms_two.BD_Group("GrpID_2", ctrl.Content.ToString(), false);

                    foreach (var del in grp_One)
                    {
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {
                            GroupOneStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();
                        }
                    }

                    foreach (var del in grp_Two)
                    {
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {
                            GroupTwoStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();                          
                        }
                    }
                }
                else if (Del_Grp.Contains("GrpID_3"))
                {
                    // Writes 'False' into column GrpID_3.
                    strUpdate = "Update " + "PublicSources" + " set " + "GrpID_3" + " = '" + false.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                    db.fillTable(strUpdate);

                    // Informs receiver_Comms_three.
                    receiver_Comms_three.BD_Group("GrpID_3", ctrl.Content.ToString(), false);

                    foreach (var del in grp_One)
                    {                        
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {                            
                            GroupOneStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();
                        }
                    }

                    foreach (var del in grp_Two)
                    {
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {
                            GroupTwoStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();                          
                        }
                    }
                }
                else if (Del_Grp.Contains("GrpID_4"))
                {
                    // Writes 'False' into column GrpID_4.
                    strUpdate = "Update " + "PublicSources" + " set " + "GrpID_4" + " = '" + false.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                    db.fillTable(strUpdate);

                    // Informs receiver_Comms_four.
                    receiver_Comms_four.BD_Group("GrpID_4", ctrl.Content.ToString(), false);

                    foreach (var del in grp_One)
                    {
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {
                            GroupOneStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();
                        }
                    }

                    foreach (var del in grp_Two)
                    {
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {
                            GroupTwoStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();                           
                        }
                    }
                }
                else if (Del_Grp.Contains("GrpID_5"))
                {
                    // Writes 'False' into column GrpID_5.
                    strUpdate = "Update " + "PublicSources" + " set " + "GrpID_5" + " = '" + false.ToString() + "'" + " where CommsSN = (" + "'" + Convert.ToString(ctrl.Content).Replace("'", "''") + "')";
                    db.fillTable(strUpdate);

                    // Informs receiver_Comms_five.
                    receiver_Comms_five.BD_Group("GrpID_5", ctrl.Content.ToString(), false);

                    foreach (var del in grp_One)
                    {                        
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {                           
                            GroupOneStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();
                        }
                    }

                    foreach (var del in grp_Two)
                    {
                        if (del.Source.Equals(ctrl.Content.ToString()))
                        {
                            GroupTwoStackPanel.Children.Remove(del.StackPanel);
                            del.RecComms.Dispose();
                            del.RecStudio.Dispose();                           
                        }
                    }
                }
            }
            catch 
            {
                // Any failure leaves the table state uncertain, so the list is rebuilt from
                // PublicSources with no message shown.
                grps = db.checkIfSourceTableContainsData("PublicSources");

                DisplaySources(grps);
            }
        }
       
        /// <summary>
        /// Rebuilds lst for the group in Del_Grp. It shows each source that is already in that
        /// group, and each source that is in none of the other five. The test uses Contains on the
        /// text 'True'/'False' that the checkbox handlers write. There is no try here, so a null
        /// Del_Grp throws to the caller, and an id outside the six leaves lst as it was.
        /// </summary>
        public void Selected_Group()
        {
            if (Del_Grp.Contains("GrpID_0"))
            {
                // Reads every row again so the list reflects writes just made by the checkbox
                // handlers.
                grps = db.checkIfSourceTableContainsData("PublicSources");

                // Cleared after the read, so a failing read leaves the old list on screen.
                lst.Items.Clear();

                foreach (Grp_Src source in grps)
                {
                    // && binds tighter than ||, so this reads: in GrpID_0, or in none of
                    // GrpID_1..5. Example: GrpID_0 'False' and GrpID_3 'True' fails both parts and
                    // is hidden, while all six 'False' passes and is listed. A null column value
                    // would throw.
                    if (source.GrpID_0.Contains("True") || source.GrpID_1.Contains("False") && source.GrpID_2.Contains("False") &&
                        source.GrpID_3.Contains("False") && source.GrpID_4.Contains("False")
                        && source.GrpID_5.Contains("False"))
                    {
                        // Each list item is a one-element List<NDISource>; value carries the
                        // source's GrpID_0 text, which reads 'True' for current members and
                        // 'False' for free sources.
                        myItemList = new List<NDISource>() { new NDISource() { itemText = source.CommsSN, value = source.GrpID_0 } };

                        // Adds that one-element list as the item itself.
                        lst.Items.Add(myItemList);
                    }
                }
            }
            else if (Del_Grp.Contains("GrpID_1"))
            {
                // Same rebuild for "GrpID_1".
                grps = db.checkIfSourceTableContainsData("PublicSources");
                lst.Items.Clear();

                foreach (Grp_Src source in grps)
                {
                    // In GrpID_1, or in none of the other five; members of any other group are
                    // hidden.
                    if (source.GrpID_1.Contains("True") || source.GrpID_0.Contains("False") && source.GrpID_2.Contains("False") &&
                        source.GrpID_3.Contains("False") && source.GrpID_4.Contains("False")
                        && source.GrpID_5.Contains("False"))
                    {
                        // value is the GrpID_1 column text.
                        myItemList = new List<NDISource>() { new NDISource() { itemText = source.CommsSN, value = source.GrpID_1 } };

                        lst.Items.Add(myItemList);
                    }
                }
            }
            else if (Del_Grp.Contains("GrpID_2"))
            {
                // Same rebuild for "GrpID_2".
                grps = db.checkIfSourceTableContainsData("PublicSources");
                lst.Items.Clear();

                foreach (Grp_Src source in grps)
                {
                    // In GrpID_2, or free of GrpID_0, 1, 3, 4 and 5.
                    if (source.GrpID_2.Contains("True") || source.GrpID_0.Contains("False") && source.GrpID_1.Contains("False") &&
                        source.GrpID_3.Contains("False") && source.GrpID_4.Contains("False")
                        && source.GrpID_5.Contains("False"))
                    {
                        // value is the GrpID_2 column text.
                        myItemList = new List<NDISource>() { new NDISource() { itemText = source.CommsSN, value = source.GrpID_2 } };

                        lst.Items.Add(myItemList);
                    }
                }
            }
            else if (Del_Grp.Contains("GrpID_3"))
            {
                // Same rebuild for "GrpID_3".
                grps = db.checkIfSourceTableContainsData("PublicSources");
                lst.Items.Clear();

                foreach (Grp_Src source in grps)
                {
                    // In GrpID_3, or free of the other five groups.
                    if (source.GrpID_3.Contains("True") || source.GrpID_0.Contains("False") && source.GrpID_1.Contains("False") &&
                        source.GrpID_2.Contains("False") && source.GrpID_4.Contains("False")
                        && source.GrpID_5.Contains("False"))
                    {
                        // value is the GrpID_3 column text.
                        myItemList = new List<NDISource>() { new NDISource() { itemText = source.CommsSN, value = source.GrpID_3 } };

                        lst.Items.Add(myItemList);
                    }
                }
            }
            else if (Del_Grp.Contains("GrpID_4"))
            {
                // Same rebuild for "GrpID_4".
                grps = db.checkIfSourceTableContainsData("PublicSources");
                lst.Items.Clear();

                foreach (Grp_Src source in grps)
                {
                    // In GrpID_4, or free of the other five groups.
                    if (source.GrpID_4.Contains("True") || source.GrpID_0.Contains("False") && source.GrpID_1.Contains("False") &&
                        source.GrpID_2.Contains("False") && source.GrpID_3.Contains("False")
                        && source.GrpID_5.Contains("False"))
                    {
                        // value is the GrpID_4 column text.
                        myItemList = new List<NDISource>() { new NDISource() { itemText = source.CommsSN, value = source.GrpID_4 } };

                        lst.Items.Add(myItemList);
                    }
                }
            }
            else if (Del_Grp.Contains("GrpID_5"))
            {
                // Same rebuild for "GrpID_5".
                grps = db.checkIfSourceTableContainsData("PublicSources");
                lst.Items.Clear();

                foreach (Grp_Src source in grps)
                {
                    // In GrpID_5, or free of GrpID_0 to GrpID_4.
                    if (source.GrpID_5.Contains("True") || source.GrpID_0.Contains("False") && source.GrpID_1.Contains("False") &&
                        source.GrpID_2.Contains("False") && source.GrpID_3.Contains("False")
                        && source.GrpID_4.Contains("False"))
                    {
                        // value is the GrpID_5 column text.
                        myItemList = new List<NDISource>() { new NDISource() { itemText = source.CommsSN, value = source.GrpID_5 } };

                        lst.Items.Add(myItemList);
                    }
                }
            }
        }
    }   
}
