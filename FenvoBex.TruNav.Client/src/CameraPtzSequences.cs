using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class CameraPtzSequences : UserControl
    {
        #region Public Members

        public Camera Camera
        {
            get { return _camera; }
            set
            {
                // Every assignment reloads the whole panel from the data store. Assigning null
                // leaves the current contents as they are, because Populate returns early.
                _camera = value;

                // populate the ui
                this.Populate();
            }
        }

        #endregion

        #region Private Members

        private List<PtzSequence> _sequences = new List<PtzSequence>();
        private List<PtzPreset> _allPresets = new List<PtzPreset>();
        private Camera _camera = null;
        private TreeNode newNode;
        BackgroundWorker backgroundWorker = new BackgroundWorker(); 
        bool buttonTestStopToggleStateIsCanRunTest = false;
        #endregion 

        #region Constructor

        public CameraPtzSequences()
        {
            InitializeComponent();

            // wire the handler to run the test sequence
            this.backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWorkHighlightSequenceOneCycle);

            // enable cancel
            this.backgroundWorker.WorkerSupportsCancellation = true;

            // initialize the test toggle for stop/run test
            this.buttonTestStopToggleStateIsCanRunTest = true;

            // wire the event handler for test sequence completion  
            TestSequenceCompleted += new UniversalHandler(CameraPtzSequences_TestSequenceCompleted);

            // This runs after InitializeComponent because it writes into the controls the designer
            // created.
            this.LocalizeControls();
        }

        private void LocalizeControls()
        {
            this.Text = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_TITLE);
            this.labelPresets.Text = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_PRESETS_LIST);
            this.labelPresetOrder.Text = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_PRESET_ORDER_LIST);
            this.presetNumberDataGridViewTextBoxColumn.HeaderText = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_PRESET_NUMBER);
            this.presetNameDataGridViewTextBoxColumn.HeaderText = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_PRESET_NAME);
            this.dwellTimeDataGridTextBoxColumn.HeaderText = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_PRESET_DWELL);
            this.toolStripButtonAddSequence.ToolTipText = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_SEQUENCE_ADD);
            this.toolStripButtonRemoveSequence.ToolTipText = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_SEQUENCE_REMOVE);
        }

        #endregion
        
        #region Methods : Populate
        
        /// <summary>
        /// Display sequences
        /// </summary>
        private void Populate()
        {
            if (_camera == null)
            {
                return;
            }

            // populate sequences
            this.PopulateSequences();
            
            // populate preset order table
            this.PopulateSequenceTable();

            // populate presets
            this.PopulatePresets();
        }

        /// <summary>
        /// Display sequences
        /// </summary>
        private void PopulateSequences()
        {
            this.treeViewSequences.BeginUpdate();

            // _sequences is replaced by the store's list. Each node's Tag points at one of those
            // objects, so edits through SequenceSelected change these same instances.
            _sequences =  Builder.CoordinatorDataStore.PtzSequencesGet(_camera);

            treeViewSequences.Nodes.Clear();

            foreach (PtzSequence sequence in _sequences)
            {
                TreeNode node = new TreeNode(sequence.Name);
                node.Tag = sequence;

                treeViewSequences.Nodes.Add(node);
            }

            if (treeViewSequences.Nodes.Count > 0)
			{
				// Setting SelectedNode raises AfterSelect, which fills the grid and the preset
				// list as well.
				treeViewSequences.SelectedNode = treeViewSequences.Nodes[0];
			}

            // open all the nodes
            treeViewSequences.ExpandAll();

            treeViewSequences.EndUpdate();
        }

        /// <summary>
        /// Display data grid
        /// </summary>
        private void PopulateSequenceTable()
        {
            // assure we have a sequence selected
            if (this.SequenceSelected == null)
            {
                // An empty list stops the grid from still showing the previous sequence's rows.
                this.bindingSourceDataGridView.DataSource = new List<PtzSequencePreset>();
                return;
            }

            // The grid is bound straight to the sequence's own SequenceItems list, so dwell edits
            // write into that object. CellEndEdit then stores the current row.
            this.bindingSourceDataGridView.DataSource = this.SequenceSelected.SequenceItems;
        }

        /// <summary>
        /// Gets all presets (maximum number supported by camera)
        /// </summary>
        public void PopulatePresets()
        {
            // The list is cleared first so that repeated calls, one per tree selection, do not
            // pile up entries.
            _allPresets.Clear();

            List<PtzPreset> presets = Builder.CoordinatorDataStore.PtzPresetsGet(_camera.Id);

            // The list always holds presets 0 to PtzPresets-1. A number with no stored preset gets
            // an unnamed placeholder for this camera. For example, a capability of 4 with only
            // preset 2 stored gives placeholders for 0, 1 and 3.
            for (int i = 0; i < _camera.Device.Capabilities.PtzPresets; i++)
            {
                // Get preset name
                PtzPreset preset = presets.Find(p => p.Number == i);
                if (preset == null)
                {
                    preset = new PtzPreset(i, string.Empty);
                    preset.CameraId = _camera.Id;
                }

                _allPresets.Add(preset);
            }


            // reset the binding
            this.listBoxPresets.DataSource = null;
            // The list instance is the same on every call, so DataSource is set to null first to
            // make the ListBox rebind and show the refreshed contents.
            this.listBoxPresets.DataSource = _allPresets;

            if (_allPresets.Count > 0)
            {
                this.listBoxPresets.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Handles ClearUI request from higher up
        /// </summary>
        public void ClearUi()
        {
            // reset the ui
            this._sequences.Clear();
            // PopulateSequences reloads _sequences from the data store, so clearing it first only
            // drops the old references.
            this.PopulateSequences();

            this._allPresets.Clear();
        }

        #endregion 

        #region Methods : Boiler Plate

        /// <summary>
        /// Accessor to currently selected sequence
        /// </summary>
        private PtzSequence SequenceSelected
        {
            get
            {
                // Returns null when nothing is selected or when the selected node's Tag is not a
                // PtzSequence.
                if (this.treeViewSequences.SelectedNode == null)
                {
                    return null;
                }

                if (this.treeViewSequences.SelectedNode.Tag == null)
                {
                    return null;
                }

                return this.treeViewSequences.SelectedNode.Tag as PtzSequence;
            }
        }


        /// <summary>
        /// Only controls are disabled here. The run flag is left for the caller to manage.
        /// </summary>
        private void DisableUiForTestRun()
        {
            this.dataGridViewSequences.Enabled = false;
            this.buttonUp.Enabled = false;
            this.buttonDown.Enabled = false;
            this.buttonAddPreset.Enabled = false;
            this.buttonRemovePreset.Enabled = false;
            this.treeViewSequences.Enabled = false;
        }

        private void DisableUi()
        {
            this.dataGridViewSequences.Enabled = false;
            this.buttonUp.Enabled = false;
            this.buttonDown.Enabled = false;
            this.buttonAddPreset.Enabled = false;
            this.buttonRemovePreset.Enabled = false;
            this.treeViewSequences.Enabled = false;
        }

        /// <summary>
        /// This also marks the panel as ready to run another test.
        /// </summary>
        private void EnableUiAfterTestRunCompleted()
        {
            this.dataGridViewSequences.Enabled = true;
            this.buttonUp.Enabled = true;
            this.buttonDown.Enabled = true;
            this.buttonAddPreset.Enabled = true;
            this.buttonRemovePreset.Enabled = true;
            this.treeViewSequences.Enabled = true;

            this.buttonTestStopToggleStateIsCanRunTest = true;
        }

        private void EnableUi()
        {
            this.dataGridViewSequences.Enabled = true;
            this.buttonUp.Enabled = true;
            this.buttonDown.Enabled = true;
            this.buttonAddPreset.Enabled = true;
            this.buttonRemovePreset.Enabled = true;
            this.treeViewSequences.Enabled = true;

            this.buttonTestStopToggleStateIsCanRunTest = true;
        }

        /// <summary>
        /// Signature used to marshal row selection from the worker onto the UI thread.
        /// </summary>
        private delegate void RowHandler(DataGridViewRow row);

        private void SelectRow(DataGridViewRow row)
        {
            row.Selected = true;

            // CurrentCell is moved only when the grid already has one. Otherwise only the row's
            // Selected flag changes.
            if (dataGridViewSequences.CurrentCell == null)
            {
                return;
            }

            dataGridViewSequences.CurrentCell = row.Cells[0];
        }

        /// <summary>        
        /// Unselect a given row
        /// </summary>
        /// <param name="row"></param>
        private void UnselectRow(DataGridViewRow row)
        {
            row.Selected = false;
        }

        /// <summary>
        /// NAme must contain only alphanumeric chars
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool ContainsOnlyAlphaNumerics(string text)
        {
            foreach (char achr in text)
            {
                // Spaces are allowed, and so is any Unicode letter or digit, accented letters
                // included. An empty string returns true, but lengths of zero are already rejected
                // by the caller.
                if ((achr == ' ') || char.IsLetterOrDigit(achr))
                {
                    continue;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Extract integer value from string or return -1
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private int GetValue(string s)
        {
            // -1 doubles as the failure value, so the input "-1" and unparseable text look the
            // same to callers. The only caller tests for > 0, so both are rejected.
            int n = 0;
            if (!int.TryParse(s, out n))
            {
                return -1;
            }

            return n;
        }

        #endregion

        #region DataGridView Handlers

        /// <summary>
        /// Helper function to update the text color of a selected item        
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdatedSelectedTextColor(object sender, TreeViewEventArgs e)
        {
            // The tree's Tag remembers the last highlighted node so that its colours can be
            // restored when another node is chosen. The colours are set on the node, so they stay
            // whether or not the tree has focus.
            TreeView tv = (TreeView)sender;

            //
            // Before drawing in a node. Store it away if it is.
            //
            if (tv.Tag != null)
            {
                TreeNode tn = (TreeNode)tv.Tag;

                // Restore old back/forecolor.
                tn.ForeColor = tv.ForeColor;
                tn.BackColor = tv.BackColor;
            }

            // Highlight node user is actually poiting at.
            e.Node.BackColor = SystemColors.Highlight;
            e.Node.ForeColor = SystemColors.HighlightText;

            // Store any node we highlight
            tv.Tag = e.Node;
        }

        /// <summary>
        /// helper function to manually select a row because the control doesn't properly handle changing the selection        
        /// </summary>
        /// <param name="selectedIndex"></param>
        private void SelectDataGridRowAndCell(int selectedIndex)
        {
            // A negative index is ignored. An index at or past Rows.Count is not checked, so
            // callers must pass a valid row.
            if (selectedIndex < 0)
            {
                return;
            }

            foreach (DataGridViewRow row in this.dataGridViewSequences.Rows)
            {
                row.Selected = false;
            }

            this.dataGridViewSequences.Rows[selectedIndex].Selected = true;

            if (this.dataGridViewSequences.CurrentCell != null)
            {
                this.dataGridViewSequences.CurrentCell = this.dataGridViewSequences.Rows[selectedIndex].Cells[0];
            }
        }

        private void CameraPtzSequences_TestSequenceCompleted()
        {
            Builder.FormMain.ShowStatusMessage(string.Empty);
            this.EnableUiAfterTestRunCompleted();
        }

        public void StopAnyRunningTestSequences()
        {
            if (this.backgroundWorker.IsBusy == false)
            {
                return;
            }

            // RequestCancel
            this.backgroundWorker.CancelAsync();

            // CancelAsync only sets CancellationPending. The worker notices it within one 100 ms
            // sleep, then raises TestSequenceCompleted itself through its cancel path.
            Builder.CoordinatorPtz.StopTestSequence();

            // we have the luxury of change now that cancellation is complete
            this.buttonTestStopToggleStateIsCanRunTest = true;

            // update the status bar
            Builder.FormMain.ShowStatusMessage(string.Empty);
        }

        #endregion

        #region Button Handlers

        private void buttonUp_Click(object sender, EventArgs e)
        {
            // assure we have a row selected
            if (this.dataGridViewSequences.SelectedRows.Count == 0)
            {
                return;
            }

            PtzSequence sequence = this.SequenceSelected;

            // should never happen
            if (sequence == null)
            {
                return;
            }

            if (sequence.SequenceItems == null)
            {
                return;
            }

            // Fewer than two items means there is nothing to swap with.
            if (sequence.SequenceItems.Count < 2)
            {
                return;
            }

            // Every editing path disables the sequence before changing it: up, down, add, remove,
            // cell edit and cell click. Here that happens even when the row turns out to be at the
            // top and nothing moves.
            Builder.CoordinatorPtz.DisablePtzSequence(sequence);

            int selectedIndex = this.bindingSourceDataGridView.Position;

            if (selectedIndex == 0)
            {
                // top element, cannot move up
                return;
            }

            // item above is un-selected element
            PtzSequencePreset upper = this.bindingSourceDataGridView.List[selectedIndex - 1] as PtzSequencePreset;
            // Moving up swaps the PresetOrder of the selected row and the row above it. For
            // example, orders 2 and 3 become 3 and 2. This relies on neighbouring rows having
            // orders that differ by exactly one and that match their list positions.
            upper.PresetOrder += 1;
            Builder.CoordinatorDataStore.PtzSequencePresetUpdate(upper);

            // item after lower is selected element
            PtzSequencePreset selected = this.bindingSourceDataGridView.Current as PtzSequencePreset;
            selected.PresetOrder -= 1;
            Builder.CoordinatorDataStore.PtzSequencePresetUpdate(selected);

            // sort after all indices are updated
            sequence.SequenceItems.Sort((p1, p2) => p1.PresetOrder.CompareTo(p2.PresetOrder));

            // make binding source in sync with sort
            this.bindingSourceDataGridView.MovePrevious();

            // update to datagrid ui
            this.bindingSourceDataGridView.ResetBindings(false);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            // assure we have a row selected
            if (this.dataGridViewSequences.SelectedRows.Count == 0)
            {
                return;
            }

            PtzSequence sequence = this.SequenceSelected;

            // should never happen
            if (sequence == null)
            {
                return;
            }

            Builder.CoordinatorPtz.DisablePtzSequence(sequence);

            int selectedIndex = this.bindingSourceDataGridView.Position;

            // The last index is List.Count - 1. A row already there cannot move down.
            if (selectedIndex >= (this.bindingSourceDataGridView.List.Count - 1))
            {
                // bottom element, cannot move down
                return;
            }

            // item above is un-selected element
            PtzSequencePreset lower = this.bindingSourceDataGridView.List[selectedIndex + 1] as PtzSequencePreset;
            // This is the mirror of moving up. For example, the selected item goes from order 1 to
            // 2 and the one below it from 2 to 1. Both items are stored before the in-memory list
            // is re-sorted.
            lower.PresetOrder -= 1;
            Builder.CoordinatorDataStore.PtzSequencePresetUpdate(lower);

            // item after lower is selected element
            PtzSequencePreset selected = this.bindingSourceDataGridView.Current as PtzSequencePreset;
            selected.PresetOrder += 1;
            Builder.CoordinatorDataStore.PtzSequencePresetUpdate(selected);

            // sort after all indices are updated
            sequence.SequenceItems.Sort((p1, p2) => p1.PresetOrder.CompareTo(p2.PresetOrder));

            // make binding source sync with sort
            this.bindingSourceDataGridView.MoveNext();

            // update to datagrid ui
            this.bindingSourceDataGridView.ResetBindings(false);
        }

        private void buttonAddPreset_Click(object sender, EventArgs e)
        {
            if (this.listBoxPresets.SelectedItem == null)
            {
                return;
            }

            PtzSequence sequence = this.SequenceSelected;

            // should never happen
            if (sequence == null)
            {
                return;
            }

            // we're modifying a sequence, disable it
            Builder.CoordinatorPtz.DisablePtzSequence(sequence);

            // force update - possibly disabled sequence lost focus
            this.treeViewSequences.Update();

            // assure dwell time
            int dwellTime = 5; // define default in one place

            PtzPreset preset = this.listBoxPresets.SelectedItem as PtzPreset;

            // sequence order starts at 0
            int order = sequence.SequenceItems.Count;

            // NOTE: Camera presets do not have a primary key in the db
            //       We simply use the preset name. Naive implementation requires that the sequence id is added to uniquely identify
            //       the sequence preset name. There is the ugly edge case where the user cannot add the first two presets; they must
            //       add the non 0 preset, then preset 0, due to the added naive sequence id, to remain unique above all sequences.

            // assure preset exists in db as required for ptz sequence preset foreign key
            if (preset.Id == -1)
            {
               Builder.CoordinatorDataStore.PtzPresetAdd(preset);
            }

            // create the prsetequence preset
            PtzSequencePreset sequencePreset = new PtzSequencePreset();
            sequencePreset.PresetNumber = preset.Number;
            sequencePreset.PresetName = preset.Name;
            sequencePreset.PresetOrder = order;
            sequencePreset.PresetId = preset.Id;
            sequencePreset.DwellTime = dwellTime;
            sequencePreset.SequenceId = sequence.Id;

            // save this item in the database
            Builder.CoordinatorDataStore.PtzSequencePresetAdd(sequencePreset);

            // add the preset by invoking sequence; the collection owner of all preset lliasts, to assure ui and collection sync
            sequence.SequenceItems.Add(sequencePreset);

            // we cannot reset the binding here like the up/down case, because the newly added item will not yet contain
            // its auto assigned order number or anything else other than the user specified data; hence we just present it as a unique item to the table and issue command to requery it (or, rather th ebinding to requery the ui)
            this.bindingSourceDataGridView.ResetBindings(false);
        }

        private void buttonRemovePreset_Click(object sender, EventArgs e)
        {
            // assure we have a row selected
            if (this.dataGridViewSequences.SelectedRows.Count == 0)
            {
                return;
            }

            PtzSequence sequence = this.SequenceSelected;

            // should never happen
            if (sequence == null)
            {
                return;
            }

            Builder.CoordinatorPtz.DisablePtzSequence(sequence);

            // get the actual pasef object; it has been added to the collection and binding
            PtzSequencePreset presetToRemove = this.bindingSourceDataGridView.Current as PtzSequencePreset;

            // remove it from the sequence items collection, because it is responsible for displaying it
            sequence.SequenceItems.Remove(presetToRemove);

            // remove it from the database
            Builder.CoordinatorDataStore.PtzSequencePresetDelete(presetToRemove);

            // keep the remaining orders matching their list positions
            for (int i = 0; i < sequence.SequenceItems.Count; i++)
            {
                if (sequence.SequenceItems[i].PresetOrder != i)
                {
                    sequence.SequenceItems[i].PresetOrder = i;
                    Builder.CoordinatorDataStore.PtzSequencePresetUpdate(sequence.SequenceItems[i]);
                }
            }

            // update ui to reflect collctions revised state
            this.bindingSourceDataGridView.ResetBindings(false);
        }

        /// <summary>
        /// Assume preset has been (re)ordered
        /// We're using the .NET 4 form but the method follows the same pattern as the higher CF so it covers all cases
        /// See 
        /// http://msdn.microsoft.com/en-us/library/68s7f9y6.aspx 
        /// http://blogs.msdn.com/b/coding4fun/archive/2007/02/05/1639137.aspx
        /// for more details
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewSequences_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            PtzSequence sequence = this.SequenceSelected;

            // should never happen
            if (sequence == null)
            {
                return;
            }

            if (sequence.SequenceItems == null)
            {
                return;
            }

            // should never happen
            if (sequence.SequenceItems.Count == 0)
            {
                return;
            }

            Builder.CoordinatorPtz.DisablePtzSequence(sequence);

            // get the actual pasef object; it has been added to the collection and binding
            PtzSequencePreset sequencePreset = this.bindingSourceDataGridView.Current as PtzSequencePreset;

            // The binding has already written the edited value into Current, so storing Current
            // saves the edit.
            Builder.CoordinatorDataStore.PtzSequencePresetUpdate(sequencePreset);
        }

        private void dataGridViewSequences_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // disable sequence
            PtzSequence sequence = this.SequenceSelected;

            // should never happen
            if (sequence == null)
            {
                return;
            }

            // Merely clicking a cell disables the selected sequence, even if nothing is changed.
            Builder.CoordinatorPtz.DisablePtzSequence(sequence);
        }

        #endregion

        #region Background Workers

        /// <summary>
        /// Highlight list boxes to demonstrate current test sequence        
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker_DoWorkHighlightSequenceOneCycle(object sender, DoWorkEventArgs e)
        {
            // highlight all items

            if (this.dataGridViewSequences.Rows == null)
            {
                return;
            }

            // Each row is selected, held for its dwell seconds, then unselected. Selection changes
            // go through Invoke because DoWork runs on a thread-pool thread, not the UI thread.
            // The pacing comes only from the dwell values in the grid and never from the camera's
            // own progress.
            foreach (DataGridViewRow row in this.dataGridViewSequences.Rows)
            {
                // skip rows with no dwell time; because that can happen...
                if (row.Cells[dwellTimeDataGridTextBoxColumn.Index].Value == null)
                {
                    // A row with no dwell value is skipped without any wait and without being
                    // highlighted.
                    continue;
                }

                // select the row
                this.Invoke(new RowHandler(SelectRow), row);

                int dwellTime;
                if (!int.TryParse(row.Cells[dwellTimeDataGridTextBoxColumn.Index].Value.ToString(), out dwellTime))
                {
                    // A dwell value that does not parse falls back to 5 s, the same default that
                    // buttonAddPreset_Click gives new items.
                    dwellTime = 5; // default
                }

                // wait for the dwell time, allowing for abort detect and clean exit
                for (int count = 0; count < (dwellTime * 10); count++)
                {
                    // The dwell time is waited out in 100 ms slices so that a cancel request is
                    // noticed within about a tenth of a second. For example, a dwell of 5 gives 50
                    // sleeps of 100 ms, about 5 s per row.
                    Thread.Sleep(100);

                    // cancel request detected
                    if (this.backgroundWorker.CancellationPending)
                    {
                        // just to be safe, we'll clean up now
                        e.Cancel = true;

                        // cleanup on cancel
                        Invoke(new UniversalHandler(FireTestSequenceCompleted));

                        // Returning here skips the completion call at the end of the method, so
                        // TestSequenceCompleted is raised once per run whether the run is
                        // cancelled or finishes.
                        return;
                    }
                }

                // unselect the row
                this.Invoke(new RowHandler(UnselectRow), row);
            }

            // cleanup on finish
            Invoke(new UniversalHandler(FireTestSequenceCompleted));
        }

        private void timerTreeViewUpdate_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so that the tick runs only once per added sequence.
            timerTreeViewUpdate.Stop();
            // newNode is set by the add handler before the timer is started, so it is never null
            // when the tick runs.
            treeViewSequences.SelectedNode = newNode;
            newNode.BeginEdit();
        }

        #endregion

        #region Event Handlers

        private void treeViewSequences_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.UpdatedSelectedTextColor(sender, e);

            // populate sequence table
            this.PopulateSequenceTable();

            // populatepresets
            this.PopulatePresets();
        }

        private void treeViewSequences_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete)
            {
                return;
            }

            this.DeleteSelectedSequence();
        }

        /// <summary>
        /// Deletes the currently selected sequence
        /// </summary>
        private void DeleteSelectedSequence()
        {
            if (this.treeViewSequences.SelectedNode == null)
            {
                return;
            }

            // Nothing is removed until the user answers Yes. Any other answer leaves both the tree
            // and the store untouched.
            PtzSequence sequence = this.treeViewSequences.SelectedNode.Tag as PtzSequence;

            // confirm the deletion
            if (MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_CONFIRM_DELETE), sequence.Name), CoordinatorText.GetText(TextId.GENERIC_CONFIRM), MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            // remove from ui
            this.treeViewSequences.SelectedNode.Remove();

			// remove from collection
			Builder.CoordinatorPtz.Delete(sequence);

            // take action only if we have an item to select
            if (this.treeViewSequences.Nodes.Count > 0)
            {
                // select the topmost node
                this.treeViewSequences.SelectedNode = this.treeViewSequences.Nodes[0];
            }
            else
            {
                // clear the data grid view, because we deleted the last tree node
                // which is handled by selecting the node in the DATA GRID VIEW, but if there are no nodes
                // who can be selected, hence we clear it manually
                this.bindingSourceDataGridView.Clear();
            }
        }

        /// <summary>
        /// Allow user to set the title (called even if they leave it empty so we handle that)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewSequences_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // canceled, possibly because they come in here even on click the textbox away
            if (e.Label == null)
            {
                // A null Label means the edit ended with no new text, so the node keeps its name
                // and nothing is stored.
                return;
            }

            // empty
            if ((e.Label.Length <= 0) || (e.Label.Length > 50))
            {
                // Names must be 1 to 50 characters long. CancelEdit restores the old text, and
                // BeginEdit reopens the editor so the user can try again.
                e.CancelEdit = true;
                MessageBox.Show(CoordinatorText.GetText(TextId.TREE_VIEW_NAME_MUST_NOT_BE_EMPTY), CoordinatorText.GetText(TextId.ERROR_OCCURRED_MESSAGE), MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Node.BeginEdit();
                return;
            }

            // unsafe name
            if (this.ContainsOnlyAlphaNumerics(e.Label) == false)
            {
                e.CancelEdit = true;
                MessageBox.Show(CoordinatorText.GetText(TextId.TREE_VIEW_NAME_USE_ALPHA_NUMERICS), CoordinatorText.GetText(TextId.ERROR_OCCURRED_MESSAGE), MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Node.BeginEdit();
                return;
            }

            // dupe
            if (Builder.CoordinatorDataStore.PtzSequenceNameExists(_camera.Id, e.Label))
            {
                // WARNING: Caution : dependind on which action using this check when showing a message there is a difference as to whether the cancel edit goes through or not
                e.CancelEdit = true;
                string msg = string.Format(CoordinatorText.GetText(TextId.TREE_VIEW_NAME_EXISTS), e.Label) + "\n" + CoordinatorText.GetText(TextId.GENERIC_PLEASE_NEW_NAME);
                string title = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_TITLE);
                MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Node.BeginEdit();
                return;
            }

            // manually close the editor to avoid race condition and use this moment to 
            // remove the new text label because the popup asking them for a new label is rendered above hte control with the text still showing
            e.Node.EndEdit(false);

            // complete the update
            if (this.SequenceSelected.Name.Equals(e.Label))
            {
                // same name, don't set or update
                return;
            }

            // The in-memory name is changed first, then the sequence is stored. This assumes the
            // node being edited is the selected node.
            this.SequenceSelected.Name = e.Label;
            Builder.CoordinatorDataStore.PtzSequenceUpdate(this.SequenceSelected);
        }

        private void dataGridViewSequences_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // validator only applies to column 2
            if (e.ColumnIndex != 2)
            {
                return;
            }

            // Only whole numbers of at least 1 pass. For example, "abc" gives -1 and "0" gives 0,
            // and both are rejected, while "7" is accepted. Ten-digit input beyond int range fails
            // TryParse and is rejected too.
            if (GetValue(e.FormattedValue.ToString()) > 0)
            {
                dataGridViewSequences.Rows[e.RowIndex].ErrorText = string.Empty;
            }
            else
            {
                string message = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_PRESET_DWELL_INVALID);
                dataGridViewSequences.Rows[e.RowIndex].ErrorText = message;
                // Cancelling keeps the editor open, so CellEndEdit does not run and no invalid
                // dwell value is stored.
                e.Cancel = true;
            }
        }

        #endregion

        #region Test Stop and Run Routines
        
        /// <summary>
        /// Test handling
        /// </summary>
        public void StopTestSequences()
        {
            if (this.backgroundWorker.IsBusy == false)
            {
                return;
            }

            // RequestCancel
            this.backgroundWorker.CancelAsync();

            Builder.CoordinatorPtz.StopTestSequence();

            // we have the luxury of change now that cancellation is complete
            this.buttonTestStopToggleStateIsCanRunTest = true;
        }

        public void StartTestSequence()
        {
            PtzSequence sequence = this.SequenceSelected;

            if (sequence == null)
            {
                return;
            }

            // catch the situation where the user tries to test a sequence with no items in it
            if (sequence.SequenceItems.Count == 0)
            {
                return;
            }

            // A true value means no test is in progress. It is cleared below before the worker
            // starts, and set back by the stop methods or by EnableUiAfterTestRunCompleted.
            if (this.buttonTestStopToggleStateIsCanRunTest == true && this.backgroundWorker.IsBusy == false)
            {
                // assure a viewer is open
                bool isCameraInViewer = false;
                // If this camera is already shown in the active viewer, that player is selected
                // instead of opening new video.
                foreach (VideoPlayer vp in Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.VideoPlayers)
                {
                    if (vp.Video.Camera.Id == this._camera.Id)
                    {
                        isCameraInViewer = true;

                        // make the camera selected
                        Builder.CoordinatorViewer.VideoPlayerSelect(vp);

                        break;
                    }
                }

                if (!isCameraInViewer)
                {
                    Builder.CoordinatorViewer.SwitchToNextAvailableTab();

                    // call the coordinator level handler that opens the desired camera because the viewer requires opening video for its own unknown reasons (this action make 'this' the current sequence tester)
                    // do this action after switch videoplayers for consistency
                    Builder.CoordinatorViewer.CameraOpenLive(Builder.CoordinatorViewer.TabbedViewer.ActiveViewer, this._camera, true);
                }

                // toggle the test button to stop and update the sts
                this.buttonTestStopToggleStateIsCanRunTest = false;
                string message = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_HIGHLIGHTING_STATUS);
                Builder.FormMain.ShowStatusMessage(message);

                // disable the UI while the test is running
                this.DisableUiForTestRun();

                // indicate the sequence has been manually started (automatically accounted for in the async rotate one cycle, hence here)                
                this.FireTestSequenceStarted();

                // disable sequences, which only pasues the camera on the first preset
                Builder.CoordinatorPtz.DisableAllPtzSequences(this._camera);

                Builder.CoordinatorPtz.CycleSequenceOnce(sequence);

                // highlight the in progress sequence async
                this.backgroundWorker.RunWorkerAsync();
            }            
        }

        /// <summary>
        /// Stops highlighting the data grid rows
        /// </summary>
        private void Instance_FireStopHighlightingDataGridRowsForTestSequence()
        {
            // This stops only the row highlighting. It does not stop the camera's test sequence or
            // reset the run flag; that is left to the worker's completion path.
            if (this.backgroundWorker.IsBusy == false)
            {
                return;
            }

            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_HIGHLIGHTING_SEQUENCE_INTERUPTED));
            this.backgroundWorker.CancelAsync();
        }

        #endregion

        #region Test Sequence Handlers

        public delegate void UniversalHandler();

        public event UniversalHandler TestSequenceStarted;

        private void FireTestSequenceStarted()
        {
            // call any test sequence has started listeners
            if (this.TestSequenceStarted != null)
            {
                // Both events are raised on the UI thread. Started is raised from
                // StartTestSequence and Completed through Invoke from the worker.
                TestSequenceStarted();
            }
        }

        public event UniversalHandler TestSequenceCompleted;

        private void FireTestSequenceCompleted()
        {
            // call any test sequence has ended listeners
            if (this.TestSequenceCompleted != null)
            {
                TestSequenceCompleted();
                
            }
        }

        #endregion

        #region Tooltip

        private void toolStripButtonRemoveSequence_Click(object sender, EventArgs e)
        {
            this.DeleteSelectedSequence();
        }
        
        private void toolStripButtonAddSequence_Click(object sender, EventArgs e)
        {
            int index = 0;

            while (true)
            {
                ++index;
                // Titles are tried with a growing suffix: first the text plus 1, then plus 2, and
                // so on until the store accepts one.
                string title = CoordinatorText.GetText(TextId.CAMERA_PAN_TILT_ZOOM_SEQUENCES_NEW_SEQUENCE_TITLE) + index;

                try
                {
                    // only place to populate the ptz sequence object
                    PtzSequence sequence = new PtzSequence();
                    sequence.Name = title;
                    sequence.CameraId = this._camera.Id;

                    // add it to the database and Preset Sequences collection
                    Builder.CoordinatorDataStore.PtzSequenceAdd(sequence);

                    // update ui                
                    this.newNode = new TreeNode(title);
                    this.newNode.Tag = sequence;
                    this.treeViewSequences.Nodes.Add(newNode);

                    // dijable all sequences so when they are switched to the current one, only their preset doesn't change
                    Builder.CoordinatorPtz.DisableAllPtzSequences(this._camera);

                    // continue with the edit once the tresstore/nodes have been fully populated
                    this.timerTreeViewUpdate.Start();

                    // exit in the case we get here
                    break;
                }
                catch (DuplicateTitleException) // do nothing, loop automatically tries new title
                {
                }
                catch (Exception ex)
                {
                    // A duplicate name is recognised from the message text. Any other exception
                    // ends the loop with no sequence added.
                    if (ex.Message.Contains("SequenceItemTitleNotUnique")) // do nothing, loop automatically tries new title
                    {
                    }
                    else
                    {
                        break; // thrown up by another function already
                    }
                }
            }
        }

        #endregion

        #region Overrides

         private void dataGridViewSequences_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
         {
             // override the data grid's indexing to be presented 1..N instead of 0..N-1 
             if (e.ColumnIndex != 0)
             {
                 return;
             }

             // Column 0 is bound to PresetNumber, which counts from 0, so 1 is added for display
             // only. For example, stored preset 0 shows as "1" and preset 7 as "8". The cast
             // assumes the bound value is an int.
             e.Value = string.Format("{0}", (int)e.Value + 1);
         }

        #endregion

    }
}
