/*
 * Manages six group slots for the main window, kept as the columns GrpID_0 to GrpID_5 of a
 * Comms_Group table, and each source's membership in those slots, kept as same-named text flags in
 * a PublicSources table. A single click on a group stores its column name in Del_Grp. UpdateList
 * then uses Del_Grp to decide which sources appear in lst, and UpdateMainSource and Button_Click_2
 * use it to rename or delete that slot. SelectMainSource writes a new name into the first empty
 * slot, where empty means the stored text contains "null", and a delete writes that text back.
 * Every change to the tables is followed by a rebuild of the three group lists (RefreshList) and
 * of the source list, so the controls mirror the database. The *FromAnyThread methods let
 * background code reach these UI-bound methods through the application dispatcher.
 */
using NewTek;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.ServiceModel;
using TelroVio.Models;
using FindSources.Models;


namespace FindSources
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Rebuilds lst after a group slot has been deleted. It picks the first slot of each
        /// Comms_Group row whose name does not contain "null" and lists every source that is
        /// flagged "True" for that slot or "False" for all five other slots. Example: slot 0 is
        /// empty and slot 1 holds a name, so slot 1 drives the filter. Flags F,T,F,F,F,F and flags
        /// F,F,F,F,F,F both show, while T,F,F,F,F,F is left out.
        /// </summary>
        public void DisplaySourcesAfterDelete(ObservableCollection<Grp_Src> grps)

        {
            // The group row is read again because the caller has just rewritten one slot to
            // 'null', and the cached grpNameList would still hold the old name.
            grpNameList = db.checkIfTableConatinsName("Comms_Group");

            // When Comms_Group has no rows, lst is neither cleared nor refilled here.
            if (grpNameList.Count > 0)
            {
                foreach (Comms_Grp group in grpNameList)
                {
                    // The else-if chain means only the lowest-numbered named slot is used. Slots 1
                    // to 5 are checked only when every earlier slot contains "null". A name that
                    // merely contains the letters "null" also counts as empty.
                    if (!group.GrpID_0.Contains("null"))
                    {
                        // lst is cleared on each pass of the outer loop. With several group rows,
                        // only the entries from the last row that has a named slot remain.
                        lst.Items.Clear();
                        foreach (Grp_Src item in grps)
                        {


                            // A source is shown if it belongs to this slot, or if it belongs to
                            // none of the other five. The test is Contains, not equality, so any
                            // flag text that includes "True" or "False" matches.
                            if (item.GrpID_0.Contains("True") || (item.GrpID_1.Contains("False") && item.GrpID_2.Contains("False") && item.GrpID_3.Contains("False") && item.GrpID_4.Contains("False") && item.GrpID_5.Contains("False")))
                            {
                                // Each entry in lst is a one-element List<NDISource>. itemText
                                // carries the source name and value carries this slot's flag text,
                                // so an ungrouped source shows with value "False".
                                myItemList = new List<NDISource>()
                                {
                                    new NDISource() {
                                    itemText = item.CommsSN, value = item.GrpID_0
                                    }
                                };
                                lst.Items.Add(myItemList);
                            }

                        }

                    }
                    else if (!group.GrpID_1.Contains("null"))
                    {
                        // Same filter as the slot 0 branch, with slot 1 as the chosen group and
                        // slot 0 moved into the "all other flags False" test. The branches below
                        // repeat this pattern for slots 2 to 5.
                        lst.Items.Clear();
                        foreach (Grp_Src item in grps)
                        {


                            if (item.GrpID_1.Contains("True") || (item.GrpID_0.Contains("False") && item.GrpID_2.Contains("False") && item.GrpID_3.Contains("False") && item.GrpID_4.Contains("False") && item.GrpID_5.Contains("False")))
                            {
                                myItemList = new List<NDISource>()
                                {
                                    new NDISource() {
                                    itemText = item.CommsSN, value = item.GrpID_1
                                    }
                                };
                                lst.Items.Add(myItemList);
                            }

                        }

                    }
                    else if (!group.GrpID_2.Contains("null"))
                    {
                        lst.Items.Clear();
                        foreach (Grp_Src item in grps)
                        {


                            if (item.GrpID_2.Contains("True") || (item.GrpID_0.Contains("False") && item.GrpID_1.Contains("False") && item.GrpID_3.Contains("False") && item.GrpID_4.Contains("False") && item.GrpID_5.Contains("False")))
                            {
                                myItemList = new List<NDISource>()
                                {
                                    new NDISource() {
                                    itemText = item.CommsSN, value = item.GrpID_2
                                    }
                                };
                                lst.Items.Add(myItemList);
                            }

                        }

                    }
                    else if (!group.GrpID_3.Contains("null"))
                    {
                        lst.Items.Clear();
                        foreach (Grp_Src item in grps)
                        {


                            if (item.GrpID_3.Contains("True") || (item.GrpID_0.Contains("False") && item.GrpID_1.Contains("False") && item.GrpID_2.Contains("False") && item.GrpID_4.Contains("False") && item.GrpID_5.Contains("False")))
                            {
                                myItemList = new List<NDISource>()
                                {
                                    new NDISource() {
                                    itemText = item.CommsSN, value = item.GrpID_3
                                    }
                                };
                                lst.Items.Add(myItemList);
                            }

                        }
                    }
                    else if (!group.GrpID_4.Contains("null"))
                    {
                        lst.Items.Clear();
                        foreach (Grp_Src item in grps)
                        {


                            if (item.GrpID_4.Contains("True") || (item.GrpID_0.Contains("False") && item.GrpID_1.Contains("False") && item.GrpID_2.Contains("False") && item.GrpID_3.Contains("False") && item.GrpID_5.Contains("False")))
                            {
                                myItemList = new List<NDISource>()
                                {
                                    new NDISource() {
                                    itemText = item.CommsSN, value = item.GrpID_4
                                    }
                                };
                                lst.Items.Add(myItemList);
                            }

                        }
                    }
                    else if (!group.GrpID_5.Contains("null"))
                    {
                        lst.Items.Clear();
                        foreach (Grp_Src item in grps)
                        {


                            if (item.GrpID_5.Contains("True") || (item.GrpID_0.Contains("False") && item.GrpID_1.Contains("False") && item.GrpID_2.Contains("False") && item.GrpID_3.Contains("False") && item.GrpID_4.Contains("False")))
                            {
                                myItemList = new List<NDISource>()
                                {
                                    new NDISource() {
                                    itemText = item.CommsSN, value = item.GrpID_5
                                    }
                                };
                                lst.Items.Add(myItemList);
                            }

                        }

                    }


                }


            }
        }
        /// <summary>
        /// Reloads the Comms_Group rows and fills the three group lists from scratch, with one
        /// entry for each slot whose stored name does not contain "null".
        /// </summary>
        public void RefreshList()
        {
            // grpNameList is a shared field. Refreshing it here also updates the copy that the
            // other methods in this class read.
            grpNameList = db.checkIfTableConatinsName("Comms_Group");
            // All three lists are cleared first, so that repeated calls do not append duplicates
            // of slots that were already listed.
            Grplst.Items.Clear();
            GrplstOne.Items.Clear();
            Grptwolst.Items.Clear();

            foreach (var item in grpNameList)
            {
                // Each slot is tested on its own, not in an else-if chain. Slots 0, 2 and 5 named
                // and the rest "null" give three entries in slot order.
                if (!item.GrpID_0.Contains("null"))
                {
                    grpItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        // The display text is upper-cased. value stores the column name "GrpID_0",
                        // which is the same text that Del_Grp is later matched against and that
                        // the Update statements target.
                        grpText = item.GrpID_0.ToUpper(), value = "GrpID_0"
                        }
                    };
                    Grplst.Items.Add(grpItemList);

                    grpOneItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_0.ToUpper(), value = "GrpID_0"
                        }
                    };
                    GrplstOne.Items.Add(grpItemList);

                    grpTwoItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_0.ToUpper(), value = "GrpID_0"
                        }
                    };
                    Grptwolst.Items.Add(grpItemList);
                }
                // Same entry building for slot 1. The blocks that follow repeat it for slots 2 to
                // 5, each tagging its entry with its own column name.
                if (!item.GrpID_1.Contains("null"))
                {
                    grpItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_1.ToUpper(), value = "GrpID_1"
                        }
                    };
                    Grplst.Items.Add(grpItemList);

                    grpOneItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_1.ToUpper(), value = "GrpID_1"
                        }
                    };
                    GrplstOne.Items.Add(grpItemList);

                    grpTwoItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_1.ToUpper(), value = "GrpID_1"
                        }
                    };
                    Grptwolst.Items.Add(grpItemList);
                }
                if (!item.GrpID_2.Contains("null"))
                {
                    grpItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_2.ToUpper(), value = "GrpID_2"
                        }
                    };
                    Grplst.Items.Add(grpItemList);

                    grpOneItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_2.ToUpper(), value = "GrpID_2"
                        }
                    };
                    GrplstOne.Items.Add(grpItemList);

                    grpTwoItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_2.ToUpper(), value = "GrpID_2"
                        }
                    };
                    Grptwolst.Items.Add(grpItemList);
                }
                if (!item.GrpID_3.Contains("null"))
                {
                    grpItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_3.ToUpper(), value = "GrpID_3"
                        }
                    };
                    Grplst.Items.Add(grpItemList);

                    grpOneItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_3.ToUpper(), value = "GrpID_3"
                        }
                    };
                    GrplstOne.Items.Add(grpItemList);

                    grpTwoItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_3.ToUpper(), value = "GrpID_3"
                        }
                    };
                    Grptwolst.Items.Add(grpItemList);
                }
                if (!item.GrpID_4.Contains("null"))
                {
                    grpItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_4.ToUpper(), value = "GrpID_4"
                        }
                    };
                    Grplst.Items.Add(grpItemList);

                    grpOneItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_4.ToUpper(), value = "GrpID_4"
                        }
                    };
                    GrplstOne.Items.Add(grpItemList);

                    grpTwoItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_4.ToUpper(), value = "GrpID_4"
                        }
                    };
                    Grptwolst.Items.Add(grpItemList);
                }
                if (!item.GrpID_5.Contains("null"))
                {
                    grpItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_5.ToUpper(), value = "GrpID_5"
                        }
                    };
                    Grplst.Items.Add(grpItemList);

                    grpOneItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_5.ToUpper(), value = "GrpID_5"
                        }
                    };
                    GrplstOne.Items.Add(grpItemList);

                    grpTwoItemList = new List<GrpList>()
                    {
                        new GrpList() {
                        grpText = item.GrpID_5.ToUpper(), value = "GrpID_5"
                        }
                    };
                    Grptwolst.Items.Add(grpItemList);
                }




            }

        }
        /// <summary>
        /// Runs UpdateMainSource on the UI thread. Dispatcher.Invoke is synchronous, so the calling
        /// thread waits until the rename and the list rebuild have finished.
        /// </summary>
        public void UpdateGroupNameFromAnyThread(string sourceName)
        {
            UpdateMainSourceDelegate del = new UpdateMainSourceDelegate(UpdateMainSource);
            // WPF controls may only be touched on the thread that created them. Calling
            // UpdateMainSource directly from a worker thread would throw when it reaches the list
            // controls.
            System.Windows.Application.Current.Dispatcher.Invoke(del, sourceName);

        }
        /// <summary>
        /// Marshals Pub_Source onto the UI thread in the same blocking way, because it writes to
        /// Header and MainViewer.
        /// </summary>
        public void GroupNameFromAnyThread(string sourceName)
        {
            SourceDelegate del = new SourceDelegate(Pub_Source);
            System.Windows.Application.Current.Dispatcher.Invoke(del, sourceName);

        }
        /// <summary>
        /// Shows the chosen source name in the header text and points the main viewer at an NDI
        /// source built from that same name.
        /// </summary>
        private void Pub_Source(string sourceName)
        {
            Header.Text = "| " + sourceName;
            // A new NDI Source object is created on every call, even when the name matches the
            // current one.
            MainViewer.ConnectedSource = new NewTek.NDI.Source(sourceName);


        }
        /// <summary>
        /// Marshals SelectMainSource onto the UI thread so that a name found off-thread can be
        /// stored as a new group and shown in the lists.
        /// </summary>
        public void SelectMainSourceFromAnyThread(string sourceName)
        {
            SelectMainSourceDelegate del = new SelectMainSourceDelegate(SelectMainSource);
            System.Windows.Application.Current.Dispatcher.Invoke(del, sourceName);
        }
        /// <summary>
        /// Adds sourceName as a new group. For each Comms_Group row it writes the name into the
        /// first empty slot, adds the slot to the three group lists and rebuilds lst. When all six
        /// slots already hold names, none of the branches match and nothing changes.
        /// </summary>
        private void SelectMainSource(string sourceName)
        {

            // The empty list is replaced at once by the query result on the next line, so the
            // result alone decides what is iterated.
            grpNameList = new List<Comms_Grp>();
            grpNameList = db.checkIfTableConatinsName("Comms_Group");
            // The source rows are loaded before the loop so that each branch can rebuild lst
            // against the current membership flags.
            grps = db.checkIfSourceTableContainsData("PublicSources");





            // With no group rows, the name is not stored anywhere.
            if (grpNameList.Count > 0)
            {
                foreach (Comms_Grp item in grpNameList)
                {
                    // The conditions check slots in order and require each earlier slot to be
                    // named. Example: slots 0 and 1 hold names and slot 2 contains "null", so the
                    // name is written to GrpID_2.
                    if (item.GrpID_0.Contains("null"))
                    {
                        // The name is passed through EscapeSql before being placed inside the
                        // quoted literal. The statement has no WHERE clause, so it sets the column
                        // on every Comms_Group row.
                        string upt = "Update Comms_Group set GrpID_0 = '" + EscapeSql(sourceName) + "'";
                        db.fillTable(upt);

                        // Entries are appended rather than rebuilt through RefreshList, so
                        // existing entries keep their place and the new slot is added at the end
                        // of each list.
                        grpItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_0"
                            }
                        };
                        Grplst.Items.Add(grpItemList);

                        grpOneItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_0"
                            }
                        };
                        GrplstOne.Items.Add(grpItemList);

                        grpTwoItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_0"
                            }
                        };
                        Grptwolst.Items.Add(grpItemList);
                        // lst is cleared and refilled through UpdateList, so the source list is
                        // filtered by whatever group Del_Grp currently selects. A null Del_Grp
                        // filters by slot 0.
                        lst.Items.Clear();

                        foreach (var source in grps)
                        {
                            // Each source row is passed as its six flag strings plus its name.
                            // UpdateList decides on its own whether to add the row.
                            UpdateList(source.GrpID_0, source.GrpID_1, source.GrpID_2, source.GrpID_3, source.GrpID_4, source.GrpID_5, source.CommsSN);
                        }
                    }

                    else if ((!item.GrpID_0.Contains("null")) && item.GrpID_1.Contains("null"))
                    {
                        // Slot 1 is filled only when slot 0 is named and slot 1 contains "null".
                        // The branches for slots 2 to 5 extend this check one column at a time.
                        string upt = "Update Comms_Group set GrpID_1 = '" + EscapeSql(sourceName) + "'";
                        db.fillTable(upt);

                        grpItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_1"
                            }
                        };
                        Grplst.Items.Add(grpItemList);

                        grpOneItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_1"
                            }
                        };
                        GrplstOne.Items.Add(grpItemList);

                        grpTwoItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_1"
                            }
                        };
                        Grptwolst.Items.Add(grpItemList);

                        lst.Items.Clear();
                        foreach (var source in grps)
                        {
                            UpdateList(source.GrpID_0, source.GrpID_1, source.GrpID_2, source.GrpID_3, source.GrpID_4, source.GrpID_5, source.CommsSN);
                        }

                    }
                    else if ((!item.GrpID_0.Contains("null") && !item.GrpID_1.Contains("null")) && item.GrpID_2.Contains("null"))
                    {
                        string upt = "Update Comms_Group set GrpID_2 = '" + EscapeSql(sourceName) + "'";
                        db.fillTable(upt);

                        grpItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_2"
                            }
                        };
                        Grplst.Items.Add(grpItemList);

                        grpOneItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_2"
                            }
                        };
                        GrplstOne.Items.Add(grpItemList);

                        grpTwoItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_2"
                            }
                        };
                        Grptwolst.Items.Add(grpItemList);

                        lst.Items.Clear();
                        foreach (var source in grps)
                        {
                            UpdateList(source.GrpID_0, source.GrpID_1, source.GrpID_2, source.GrpID_3, source.GrpID_4, source.GrpID_5, source.CommsSN);
                        }

                    }
                    else if ((!item.GrpID_0.Contains("null") && !item.GrpID_1.Contains("null") && !item.GrpID_2.Contains("null")) && item.GrpID_3.Contains("null"))
                    {
                        string upt = "Update Comms_Group set GrpID_3 = '" + EscapeSql(sourceName) + "'";
                        db.fillTable(upt);

                        grpItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_3"
                            }
                        };
                        Grplst.Items.Add(grpItemList);

                        grpOneItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_3"
                            }
                        };
                        GrplstOne.Items.Add(grpItemList);

                        grpTwoItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_3"
                            }
                        };
                        Grptwolst.Items.Add(grpItemList);

                        lst.Items.Clear();
                        foreach (var source in grps)
                        {
                            UpdateList(source.GrpID_0, source.GrpID_1, source.GrpID_2, source.GrpID_3, source.GrpID_4, source.GrpID_5, source.CommsSN);
                        }

                    }
                    else if ((!item.GrpID_0.Contains("null") && !item.GrpID_1.Contains("null") && !item.GrpID_2.Contains("null") && !item.GrpID_3.Contains("null")) && item.GrpID_4.Contains("null"))
                    {
                        string upt = "Update Comms_Group set GrpID_4 = '" + EscapeSql(sourceName) + "'";
                        db.fillTable(upt);

                        grpItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_4"
                            }
                        };
                        Grplst.Items.Add(grpItemList);

                        grpOneItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_4"
                            }
                        };
                        GrplstOne.Items.Add(grpItemList);

                        grpTwoItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_4"
                            }
                        };
                        Grptwolst.Items.Add(grpItemList);
                        lst.Items.Clear();
                        foreach (var source in grps)
                        {
                            UpdateList(source.GrpID_0, source.GrpID_1, source.GrpID_2, source.GrpID_3, source.GrpID_4, source.GrpID_5, source.CommsSN);
                        }

                    }
                    else if ((!item.GrpID_0.Contains("null") && !item.GrpID_1.Contains("null") && !item.GrpID_2.Contains("null") && !item.GrpID_3.Contains("null") && !item.GrpID_4.Contains("null")) && item.GrpID_5.Contains("null"))
                    {
                        string upt = "Update Comms_Group set GrpID_5 = '" + EscapeSql(sourceName) + "'";
                        db.fillTable(upt);

                        grpItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_5"
                            }
                        };
                        Grplst.Items.Add(grpItemList);

                        grpOneItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_5"
                            }
                        };
                        GrplstOne.Items.Add(grpItemList);

                        grpTwoItemList = new List<GrpList>()
                        {
                            new GrpList() {
                            grpText = sourceName.ToUpper(), value = "GrpID_5"
                            }
                        };
                        Grptwolst.Items.Add(grpItemList);
                        lst.Items.Clear();
                        foreach (var source in grps)
                        {
                            UpdateList(source.GrpID_0, source.GrpID_1, source.GrpID_2, source.GrpID_3, source.GrpID_4, source.GrpID_5, source.CommsSN);
                        }

                    }






                }




            }
        }

        /// <summary>
        /// Opens the add-group window as a non-modal window, passing the main window instance to
        /// it.
        /// </summary>
        private void OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            add = new AddGroup(TheMainWindow);
            add.Show();
        }

        /// <summary>
        /// Adds one source to lst when it belongs to the group in Del_Grp, or when it belongs to no
        /// other group. Callers clear lst first and then call this once per source row. Example:
        /// with Del_Grp "GrpID_2", flags F,F,T,F,F,F are added with value "True", all "False" are
        /// added with value "False", and T,F,F,F,F,F are skipped.
        /// </summary>
        public void UpdateList(string GrpID_0, string GrpID_1, string GrpID_2, string GrpID_3, string GrpID_4, string GrpID_5, string CommsSN)
        {
            // With no group selected, the list falls back to the slot 0 filter. This gives the
            // same result as Del_Grp holding "GrpID_0".
            if (Del_Grp == null)
            {
                // Both this test and the one in the "GrpID_0" branch treat a source that is in no
                // other group as visible. Ungrouped sources therefore appear under every
                // selection.
                if (GrpID_0.Contains("True") || (GrpID_1.Contains("False") && GrpID_2.Contains("False") && GrpID_3.Contains("False") && GrpID_4.Contains("False") && GrpID_5.Contains("False")))
                {
                    myItemList = new List<NDISource>()
                    {
                        new NDISource() {
                        itemText = CommsSN, value = GrpID_0
                        }
                    };
                    lst.Items.Add(myItemList);
                }
            }
            else if (Del_Grp.Contains("GrpID_0"))
            {
                if (GrpID_0.Contains("True") || (GrpID_1.Contains("False") && GrpID_2.Contains("False") && GrpID_3.Contains("False") && GrpID_4.Contains("False") && GrpID_5.Contains("False")))
                {
                    myItemList = new List<NDISource>()
                    {
                        new NDISource() {
                        itemText = CommsSN, value = GrpID_0
                        }
                    };
                    lst.Items.Add(myItemList);
                }
            }
            else if (Del_Grp.Contains("GrpID_1"))
            {
                // The chosen slot's flag is tested for "True" and dropped from the "all others
                // False" test. The branches for slots 2 to 5 follow the same pattern.
                if (GrpID_1.Contains("True") || (GrpID_0.Contains("False") && GrpID_2.Contains("False") && GrpID_3.Contains("False") && GrpID_4.Contains("False") && GrpID_5.Contains("False")))
                {
                    myItemList = new List<NDISource>()
                    {
                        new NDISource() {
                        itemText = CommsSN, value = GrpID_1
                        }
                    };
                    lst.Items.Add(myItemList);
                }
            }
            else if (Del_Grp.Contains("GrpID_2"))
            {
                if (GrpID_2.Contains("True") || (GrpID_0.Contains("False") && GrpID_1.Contains("False") && GrpID_3.Contains("False") && GrpID_4.Contains("False") && GrpID_5.Contains("False")))
                {
                    myItemList = new List<NDISource>()
                    {
                        new NDISource() {
                        itemText = CommsSN, value = GrpID_2
                        }
                    };
                    lst.Items.Add(myItemList);
                }
            }
            else if (Del_Grp.Contains("GrpID_3"))
            {
                if (GrpID_3.Contains("True") || (GrpID_0.Contains("False") && GrpID_1.Contains("False") && GrpID_2.Contains("False") && GrpID_4.Contains("False") && GrpID_5.Contains("False")))
                {
                    myItemList = new List<NDISource>()
                    {
                        new NDISource() {
                        itemText = CommsSN, value = GrpID_3
                        }
                    };
                    lst.Items.Add(myItemList);
                }
            }
            else if (Del_Grp.Contains("GrpID_4"))
            {
                if (GrpID_4.Contains("True") || (GrpID_0.Contains("False") && GrpID_1.Contains("False") && GrpID_2.Contains("False") && GrpID_3.Contains("False") && GrpID_5.Contains("False")))
                {
                    myItemList = new List<NDISource>()
                    {
                        new NDISource() {
                        itemText = CommsSN, value = GrpID_4
                        }
                    };
                    lst.Items.Add(myItemList);
                }
            }
            else if (Del_Grp.Contains("GrpID_5"))
            {
                if (GrpID_5.Contains("True") || (GrpID_0.Contains("False") && GrpID_1.Contains("False") && GrpID_2.Contains("False") && GrpID_3.Contains("False") && GrpID_4.Contains("False")))
                {
                    myItemList = new List<NDISource>()
                    {
                        new NDISource() {
                        itemText = CommsSN, value = GrpID_5
                        }
                    };
                    lst.Items.Add(myItemList);
                }
            }
        }

        /// <summary>
        /// Opens the licence activation window without blocking, passing the main window to it.
        /// </summary>
        private void Activate_Lic(object sender, RoutedEventArgs e)
        {
            Activation activate = new Activation(TheMainWindow);
            activate.Show();

        }

        /// <summary>
        /// Opens a fixed web address through Process.Start, which hands it to the system's default
        /// handler.
        /// </summary>
        private void BuyNow(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example/features/wtb-software/");
        }
        /// <summary>
        /// Renames the selected group slot to sourceName. It writes the name into the column named
        /// by Del_Grp, rebuilds the three group lists and then clears the selection.
        /// </summary>
        private void UpdateMainSource(string sourceName)
        {
            if (Del_Grp.Contains("GrpID_0"))
            {
                string upt;
                // The update has no WHERE clause, so the new name goes into this column on every
                // Comms_Group row.
                upt = "Update Comms_Group set GrpID_0 = '" + EscapeSql(sourceName) + "'";
                db.fillTable(upt);
                // RefreshList runs after the write so that the lists read back the new name from
                // the table, not from the stale cached rows.
                RefreshList();
                // Clearing Del_Grp afterwards means the next UpdateList call filters by slot 0
                // until another group is clicked.
                Del_Grp = null;
            }
            else if (Del_Grp.Contains("GrpID_1"))
            {
                string upt;
                upt = "Update Comms_Group set GrpID_1 = '" + EscapeSql(sourceName) + "'";
                db.fillTable(upt);
                RefreshList();
                Del_Grp = null;
            }
            else if (Del_Grp.Contains("GrpID_2"))
            {
                string upt;
                upt = "Update Comms_Group set GrpID_2 = '" + EscapeSql(sourceName) + "'";
                db.fillTable(upt);
                RefreshList();
                Del_Grp = null;
            }
            else if (Del_Grp.Contains("GrpID_3"))
            {
                string upt;
                upt = "Update Comms_Group set GrpID_3 = '" + EscapeSql(sourceName) + "'";
                db.fillTable(upt);
                RefreshList();
                Del_Grp = null;
            }
            else if (Del_Grp.Contains("GrpID_4"))
            {
                string upt;
                upt = "Update Comms_Group set GrpID_4 = '" + EscapeSql(sourceName) + "'";
                db.fillTable(upt);
                RefreshList();
                Del_Grp = null;
            }
            else if (Del_Grp.Contains("GrpID_5"))
            {
                string upt;
                upt = "Update Comms_Group set GrpID_5 = '" + EscapeSql(sourceName) + "'";
                db.fillTable(upt);
                RefreshList();
                Del_Grp = null;
            }
        }

        /// <summary>
        /// Doubles every single quote so that a name can sit inside a single-quoted SQL literal
        /// without ending it. Example: Stage 'A' becomes Stage ''A''. A null value becomes an empty
        /// string, not an exception.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Reloads the source rows and rebuilds lst under the current Del_Grp filter. It then
        /// refreshes whichever group panels have a selection.
        /// </summary>
        private void Refresh(object sender, RoutedEventArgs e)
        {
            grps = db.checkIfSourceTableContainsData("PublicSources");
            lst.Items.Clear();
            foreach (Grp_Src item in grps)
            {
                UpdateList(item.GrpID_0, item.GrpID_1, item.GrpID_2, item.GrpID_3, item.GrpID_4, item.GrpID_5, item.CommsSN);
            }
            // Grp_One and Grp_Two are the selections for the two group panels. Each panel is
            // refreshed only when its selection is set.
            if (Grp_One != null)
            {
                Selected_Group_One();
            }
            if (Grp_Two != null)
            {
                Selected_Group_Two();
            }
        }

        /// <summary>
        /// Deletes the group slot named by Del_Grp. In order, it writes 'null' into that column,
        /// rebuilds the group lists, clears every source's flag for the slot, resets the
        /// selections, stops the receiver tied to the slot, disposes the panels showing that group
        /// and redisplays the sources.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // These cached fields are refreshed first. The display at the end of each branch
            // fetches the source rows again after the flags have been cleared.
            grpNameList = db.checkIfTableConatinsName("Comms_Group");
            grps = db.checkIfSourceTableContainsData("PublicSources");
            // If no group is selected, Del_Grp is null and Contains throws. The catch turns that
            // into the "Please Select a Group" dialog, and any other exception inside a branch
            // ends in the same dialog.
            try
            {
                if (Del_Grp.Contains("GrpID_0"))
                {
                    // The literal text null is stored, which is what every "empty slot" check in
                    // this class looks for. The statement has no WHERE clause, so it applies to
                    // every row.
                    string t = "Update Comms_Group set GrpID_0 = 'null'";
                    db.fillTable(t);
                    RefreshList();
                    // UpdateGrp builds its statement from Del_Grp, so it must run before Del_Grp
                    // is set to null on the next line. Swapping the two would change the statement
                    // it sends.
                    UpdateGrp();
                    Del_Grp = null;
                    // Both panel selections are reset, even when neither was showing the deleted
                    // group.
                    Grp_One = null;
                    Grp_Two = null;
                    // Each slot number has its own receiver field. Slot 0 pairs with
                    // receiver_Comms_zero, slot 1 with receiver_Comms_one, and so on up to
                    // receiver_Comms_five for slot 5.
                    receiver_Comms_zero.mic_play = false;
                    lst.Items.Clear();
                    // Both group panels are checked, because the deleted group may be shown in
                    // either one, or in both.
                    GroupOneStackClear("GrpID_0");
                    GroupTwoStackClear("GrpID_0");
                    // DisplaySourcesAfterDelete picks the first named slot itself. The list
                    // therefore no longer depends on the Del_Grp value that was just cleared.
                    DisplaySourcesAfterDelete(db.checkIfSourceTableContainsData("PublicSources"));
                }
                else if (Del_Grp.Contains("GrpID_1"))
                {
                    string t = "Update Comms_Group set GrpID_1 = 'null'";
                    db.fillTable(t);
                    RefreshList();
                    UpdateGrp();
                    Del_Grp = null;
                    Grp_One = null;
                    Grp_Two = null;
                    receiver_Comms_one.mic_play = false;
                    lst.Items.Clear();
                    GroupOneStackClear("GrpID_1");
                    GroupTwoStackClear("GrpID_1");
                    DisplaySourcesAfterDelete(db.checkIfSourceTableContainsData("PublicSources"));
                }
                else if (Del_Grp.Contains("GrpID_2"))
                {
                    string t = "Update Comms_Group set GrpID_2 = 'null'";
                    db.fillTable(t);
                    RefreshList();
                    UpdateGrp();
                    Del_Grp = null;
                    Grp_One = null;
                    Grp_Two = null;
                    receiver_Comms_two.mic_play = false;
                    lst.Items.Clear();
                    GroupOneStackClear("GrpID_2");
                    GroupTwoStackClear("GrpID_2");
                    DisplaySourcesAfterDelete(db.checkIfSourceTableContainsData("PublicSources"));
                }
                else if (Del_Grp.Contains("GrpID_3"))
                {
                    string t = "Update Comms_Group set GrpID_3 = 'null'";
                    db.fillTable(t);
                    RefreshList();
                    UpdateGrp();
                    Del_Grp = null;
                    Grp_One = null;
                    Grp_Two = null;
                    receiver_Comms_three.mic_play = false;
                    lst.Items.Clear();
                    GroupOneStackClear("GrpID_3");
                    GroupTwoStackClear("GrpID_3");
                    DisplaySourcesAfterDelete(db.checkIfSourceTableContainsData("PublicSources"));
                }
                else if (Del_Grp.Contains("GrpID_4"))
                {
                    string t = "Update Comms_Group set GrpID_4 = 'null'";
                    db.fillTable(t);
                    RefreshList();
                    UpdateGrp();
                    Del_Grp = null;
                    Grp_One = null;
                    Grp_Two = null;
                    receiver_Comms_four.mic_play = false;
                    lst.Items.Clear();
                    GroupOneStackClear("GrpID_4");
                    GroupTwoStackClear("GrpID_4");
                    DisplaySourcesAfterDelete(db.checkIfSourceTableContainsData("PublicSources"));
                }
                else if (Del_Grp.Contains("GrpID_5"))
                {
                    string t = "Update Comms_Group set GrpID_5 = 'null'";
                    db.fillTable(t);
                    RefreshList();
                    UpdateGrp();
                    Del_Grp = null;
                    Grp_One = null;
                    Grp_Two = null;
                    receiver_Comms_five.mic_play = false;
                    lst.Items.Clear();
                    GroupOneStackClear("GrpID_5");
                    GroupTwoStackClear("GrpID_5");
                    DisplaySourcesAfterDelete(db.checkIfSourceTableContainsData("PublicSources"));
                }
            }
            catch
            {
                // The message dialog is modal, so the click handler returns only after the user
                // closes it.
                Messages msg = new Messages();
                msg.Message.Content = "Please Select a Group";
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// For each entry in grp_One whose Group text contains the given column name, this clears
        /// the whole GroupOneStackPanel and disposes both of that entry's receivers. A list with no
        /// entries is skipped.
        /// </summary>
        public void GroupOneStackClear(string group)
        {
            if (grp_One.Count != 0)
            {
                foreach (Grp_One item in grp_One)
                {
                    // Contains is a substring match, so "GrpID_1" matches any Group text that
                    // includes it.
                    if (item.Group.Contains(group))
                    {
                        // Clear empties the entire panel, not only the children tied to this
                        // entry.
                        GroupOneStackPanel.Children.Clear();
                        // RecComms and RecStudio are disposed together. Both must be non-null on a
                        // matching entry, or Dispose throws.
                        item.RecComms.Dispose();
                        item.RecStudio.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same teardown for grp_Two and GroupTwoStackPanel when a deleted group was
        /// shown in the second panel.
        /// </summary>
        public void GroupTwoStackClear(string group)
        {
            if (grp_Two.Count != 0)
            {
                foreach (Grp_Two item in grp_Two)
                {
                    if (item.Group.Contains(group))
                    {
                        GroupTwoStackPanel.Children.Clear();
                        item.RecComms.Dispose();
                        item.RecStudio.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Writes the text of false.ToString(), which is "False", into the Del_Grp column of every
        /// PublicSources row, so that no source is left marked as a member of that slot. It reads
        /// Del_Grp, so callers must run it while the selection is still set.
        /// </summary>
        public void UpdateGrp()
        {
            string t = "Update PublicSources set '" + Del_Grp + "' = '" + false.ToString() + "'";
            db.fillTable(t);
        }

        /// <summary>
        /// Handles clicks on a group entry. A single click selects the group and a double click
        /// opens the edit window.
        /// </summary>
        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock myData = sender as TextBlock;
            // During a double click, WPF first raises this event with ClickCount 1 and then with
            // ClickCount 2. The group is therefore already selected in Del_Grp before the edit
            // window opens.
            if (e.ClickCount == 1)
            {
                // The Tag text becomes the selected slot. The other methods compare it against the
                // names "GrpID_0" to "GrpID_5", so a Tag without one of those names matches no
                // branch.
                Del_Grp = myData.Tag.ToString();
                Selected_Group();
            }
            else if (e.ClickCount > 1)
                {
                // The edit window is opened without blocking and receives the main window, so it
                // can act on the group chosen by the first click.
                Edit ed = new Edit(TheMainWindow);
                ed.Show();
            }
            

        }
    }
}
