/*
 * Hosts the timeline trackbar together with the playback, stream-switch, export, legend and
 * bookmark controls, and turns mouse and button input into public events for other code to handle.
 * Wheel steps go through AdjustDuration and GetNewDuration, which rescale the visible window
 * around its middle. Each step restarts CameraAnalysisZoomTimer, and its Tick raises the
 * trackbar-moved event only once the wheel has been idle; lastMouseWheelTimeStamp is the state
 * these two share. Pointer moves hit-test the trackbar's bookmark areas, swap the context menu,
 * and show either the bookmark details or the cursor time. The bookmark menu items and buttons
 * then raise the add, edit, delete, play, show/hide and seek events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    public class TimelineControls : UserControl
    {
        /// <summary>
        /// Disabled = 0, Hover, Normal, Pressed follow positions 0 to 3 of each playback image
        /// list. The record list has one more image, at 4.
        /// </summary>
        enum ImageIndex
        {
            /// <summary>
            /// Pinning Disabled to 0 makes Hover, Normal and Pressed take 1, 2 and 3 in declaration
            /// order.
            /// </summary>
            Disabled = 0,
            Hover,
            Normal,
            Pressed
        }

        /// <summary>
        /// The argument is true when the talk button is pressed and false when it is released.
        /// </summary>
        public delegate void BooleanHandler(bool IsClicked);
        public delegate void UniversalHandler();
        /// <summary>
        /// Carries the bookmark that previous/next navigation found, so the subscriber can seek to
        /// it.
        /// </summary>
        public delegate void BookmarkPlayHandler(BookmarkInfo bookmark);

        /// <summary>
        /// Written on every zoom step and read by the zoom timer's Tick; it stays at MinValue until
        /// the first wheel zoom.
        /// </summary>
        public DateTime lastMouseWheelTimeStamp = DateTime.MinValue;
        /// <summary>
        /// Created outside the components container; AdjustDuration restarts it and its Tick
        /// decides when zooming has settled.
        /// </summary>
        public Timer CameraAnalysisZoomTimer = new Timer();

        public TimelineControls()
        {
            InitializeComponent();
            // Localized tooltips overwrite the design-time tooltip strings, so this must come
            // after InitializeComponent.
            LocalizeControls();
            // Runs after InitializeComponent because it assigns image lists that
            // InitializeComponent creates.
            MapImageList();
            // Replaces the fixed design-time timestamps set by InitializeComponent, so this must
            // run after it.
            trackbarTimeline.CenterTime = DateTime.MinValue;
            trackbarTimeline.PlayTime = DateTime.MinValue;
            trackbarTimeline.SelectionEndTime = DateTime.MinValue;
            trackbarTimeline.SelectionStartTime = DateTime.MinValue;

            // Mouse Events
            trackbarTimeline.MouseWheel += TrackbarTimeline_MouseWheel;
            // The designer also wires trackbarTimeline_MouseEnter to this event, so both handlers
            // run on entry: one takes focus and the other shows a floating label.
            trackbarTimeline.MouseEnter += TrackbarTimeline_MouseEnter;
            // Puts the right edge of the visible window at the current time, using the trackbar's
            // existing duration.
            trackbarTimeline.SetWindowEndTime(trackbarTimeline.Duration, DateTime.Now);
            // One tick per second, so the idle check in the Tick handler runs in whole-second
            // steps.
            CameraAnalysisZoomTimer.Interval = 1000;
            CameraAnalysisZoomTimer.Tick += new EventHandler(CameraAnalysisZoomTimer_Tick);
            //Bookmark
            toolStripMenuItemBookmarkAdd.Text = CoordinatorText.GetText(TextId.moduleBookmarkAdd);
            // These texts replace the design-time menu captions.
            toolStripMenuItemBookmarkEdit.Text = CoordinatorText.GetText(TextId.buttonEdit);
            toolStripMenuItemBookmarkDelete.Text = CoordinatorText.GetText(TextId.ButtonDelete);
            toolStripMenuItemBookmarkPlay.Text = CoordinatorText.GetText(TextId.summaryPlay);
        }

        // has to be called after Coordinator is initialized and theme is built
        public void ApplyTheme()
        {
            // Only the bottom panel is recoloured; the top and middle panels keep their
            // design-time colours.
            panelBottom.BackColor = Builder.CoordinatorTheme.Theme.NavigatorPanelBackgroundColor.Color;
        }

        /// <summary>
        /// Replaces design-time captions and tooltips with texts from CoordinatorText. BitmapButton
        /// tooltips are attached to each button's PictureBox child rather than to the button
        /// itself.
        /// </summary>
        private void LocalizeControls()
        {
            // stream switching
            switchButtonLivePlayback.StateOffText = CoordinatorText.GetText(TextId.buttonLiveVideo);
            // Each switch shows its Off text first (Live, Main, High), matching the Off state set
            // at design time.
            switchButtonLivePlayback.StateOnText = CoordinatorText.GetText(TextId.buttonVideoPlayback);
            switchButtonMainSubstream.StateOffText = CoordinatorText.GetText(TextId.NavigatorMain);
            switchButtonMainSubstream.StateOnText = CoordinatorText.GetText(TextId.NavigatorSubstream);
            switchButtonBandwidthHighLow.StateOffText = CoordinatorText.GetText(TextId.NavigatorHigh);
            switchButtonBandwidthHighLow.StateOnText = CoordinatorText.GetText(TextId.NavigatorLow); 

            // right buttons
            buttonExportVideo.Text = CoordinatorText.GetText(TextId.ButtonClips);
            // Clips and snapshot, PTZ and talk are the right-hand buttons in
            // panelControllerButtons, which lays them out right to left.
            toolTip.SetToolTip(buttonExportVideo.PictureBox, CoordinatorText.GetText(TextId.toolTipExportClips));
            buttonExportSnapshot.Text = CoordinatorText.GetText(TextId.ButtonSnapshot);
            toolTip.SetToolTip(buttonExportSnapshot.PictureBox, CoordinatorText.GetText(TextId.toolTipExportSnapshot));
            buttonPtz.Text = CoordinatorText.GetText(TextId.textPtz);
            toolTip.SetToolTip(buttonPtz.PictureBox, CoordinatorText.GetText(TextId.toolTipPtz));
            buttonTalk.Text = CoordinatorText.GetText(TextId.textTalk);
            toolTip.SetToolTip(buttonTalk.PictureBox, CoordinatorText.GetText(TextId.toolTipTalk));

            // bottom buttons
            labelLegendRecording.Text = CoordinatorText.GetText(TextId.textRecording);
            toolTip.SetToolTip(labelLegendRecording, CoordinatorText.GetText(TextId.textToolTipRecording));
            labelLegendAlarm.Text = CoordinatorText.GetText(TextId.textAlarm);
            toolTip.SetToolTip(labelLegendAlarm, CoordinatorText.GetText(TextId.textToolTipAlarm));
            labelLegendMotion.Text = CoordinatorText.GetText(TextId.textMotion);
            toolTip.SetToolTip(labelLegendMotion, CoordinatorText.GetText(TextId.toolTipMotion));
            labelLegendText.Text = CoordinatorText.GetText(TextId.textText);
            toolTip.SetToolTip(labelLegendText, CoordinatorText.GetText(TextId.toolTipText));
            labelLegendVca.Text = CoordinatorText.GetText(TextId.textVCAEvent);
            toolTip.SetToolTip(labelLegendVca, CoordinatorText.GetText(TextId.textToolTipVcaEvent));
            labelLegendVideoLoss.Text = CoordinatorText.GetText(TextId.textVideoLossEvent);
            toolTip.SetToolTip(labelLegendVideoLoss, CoordinatorText.GetText(TextId.textToolTipVideoLossEvent));
            labelLegendOther.Text = CoordinatorText.GetText(TextId.textOtherEvent);
            toolTip.SetToolTip(labelLegendOther, CoordinatorText.GetText(TextId.textToolTipOtherEvent));
            textLabelLegendAccessPanel.Text = CoordinatorText.GetText(TextId.textAccessPanel);
            toolTip.SetToolTip(textLabelLegendAccessPanel, CoordinatorText.GetText(TextId.textToolTipAccessPanelEvent));
            labelLegendLogicalEventFiltering.Text = CoordinatorText.GetText(TextId.ButtonLogicalEvents);
            toolTip.SetToolTip(labelLegendLogicalEventFiltering, CoordinatorText.GetText(TextId.textToolTipLogicalEvents));
            // Zoom and centre buttons get tooltips only, because they show icons without captions.
            toolTip.SetToolTip(buttonZoomOut.PictureBox, CoordinatorText.GetText(TextId.ControllerZoomOut));
            toolTip.SetToolTip(buttonZoomIn.PictureBox, CoordinatorText.GetText(TextId.ControllerZoomIn));
            toolTip.SetToolTip(buttonCenter.PictureBox, CoordinatorText.GetText(TextId.ControllerCenterTimeline));
            buttonGoto.Text = CoordinatorText.GetText(TextId.NavigatorGoToPicker);
            toolTip.SetToolTip(buttonGoto.PictureBox, CoordinatorText.GetText(TextId.textToolGotoPicker));
            // These four bookmark tooltips are set again, with a licence note added, by
            // RefreshTimelineBookMarkControlsLicenseStatus.
            toolTip.SetToolTip(buttonBookmarkAdd.PictureBox, CoordinatorText.GetText(TextId.moduleBookmarkAdd));
            toolTip.SetToolTip(bitmapBookmarkShowHide.PictureBox, CoordinatorText.GetText(TextId.moduleHideShow));
            toolTip.SetToolTip(bitmapButtonBookmarkNext.PictureBox, CoordinatorText.GetText(TextId.moduleBookmarkNext));
            toolTip.SetToolTip(bitmapButtonBookmarkPrevious.PictureBox, CoordinatorText.GetText(TextId.moduleBookmarkPrevious));
        }

        /// <summary>
        /// Binds each PlaybackButton to its image list; positions 0 to 3 hold the disabled, hover,
        /// normal and pressed images.
        /// </summary>
        private void MapImageList()
        {
            // Each list's Tag holds the PlaybackButton command type matching its button.
            buttonRecording.ImageList = imageListRecord;
            buttonFramePrevious.ImageList = imageListFramePrevious;
            buttonRewind.ImageList = imageListRewind;
            buttonFrameNext.ImageList = imageListFrameNext;
            buttonPause.ImageList = imageListPause;
            buttonFastForward.ImageList = imageListFastForward;
            buttonPlay.ImageList = imageListPlay;
        }

        /// <summary>
        /// The sender is cast to TimelineTrackBar, so this handler must only be attached to a
        /// trackbar.
        /// </summary>
        void TrackbarTimeline_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TimelineTrackBar objTrackbarTimeline = (TimelineTrackBar)sender;
            // Wheel messages go to the focused control, and MouseEnter gives the trackbar focus.
            // This check stops zooming once the pointer has left the timeline.
            if (!trackbarTimeline.ClientRectangle.Contains(objTrackbarTimeline.PointToClient(Cursor.Position)))
                return;
            // A zero delta has no direction, so nothing changes and the zoom timer is not
            // restarted.
            if (e.Delta == 0)
                return;
            // Zoom out is the default; it changes to ZoomIn only when the delta is positive.
            ZoomModeEnum zoomMode = ZoomModeEnum.ZoomOut;
            // A negative delta means the wheel was turned toward the user, which zooms out.
            if (e.Delta < 0)
            {
                // mouse wheel down, increase duration
                AdjustDuration(zoomMode, objTrackbarTimeline);
                return;
            }

            // mouse wheel up, decrease duration
            zoomMode = ZoomModeEnum.ZoomIn;

            AdjustDuration(zoomMode, objTrackbarTimeline);
        }
        /// <summary>
        /// Wired in the constructor rather than by the designer, alongside the designer's own
        /// MouseEnter handler.
        /// </summary>
        private void TrackbarTimeline_MouseEnter(object sender, EventArgs e)
        {
            // Takes focus so that later wheel messages reach this trackbar.
            TimelineTrackBar trackbarTimeline = (TimelineTrackBar)sender;
            trackbarTimeline.Focus();
        }
        /// <summary>
        /// Masks out the other modifiers, so Ctrl+Shift still counts as Control being down.
        /// </summary>
        bool IsControlKeyDown { get { return (Control.ModifierKeys & Keys.Control) == Keys.Control; } }

        /// <summary>
        /// Scales the visible span by a factor of 4. For example, 1 h becomes 15 min on zoom in and
        /// 4 h on zoom out. Any other mode returns the span unchanged.
        /// </summary>
        private TimeSpan GetNewDuration(ZoomModeEnum zoomMode, TimelineTrackBar timelineTrackBar)
        {
            switch (zoomMode)
            {
                case ZoomModeEnum.ZoomIn:
                    // Dividing TotalSeconds keeps fractions: a 10 s span zoomed in becomes 2.5 s.
                    return TimeSpan.FromSeconds(timelineTrackBar.Duration.TotalSeconds / 4);

                case ZoomModeEnum.ZoomOut:
                    // Each step is fourfold, so successive zoom-outs from 1 h give 4 h, 16 h and
                    // then 64 h.
                    return TimeSpan.FromSeconds(timelineTrackBar.Duration.TotalSeconds * 4);
            }
            return timelineTrackBar.Duration;
        }

        /// <summary>
        /// Shared by every wheel zoom; it computes the new width, recentres the trackbar, and then
        /// restarts the settle timer.
        /// </summary>
        private void AdjustDuration(ZoomModeEnum zoomMode, TimelineTrackBar timelineTrackBar)
        {
            // Stamped before recentring, so the Tick handler measures idle time from this step.
            lastMouseWheelTimeStamp = DateTime.Now;
            TimeSpan duration = GetNewDuration(zoomMode, timelineTrackBar);
            // The window keeps its middle while its width changes. For example, start 10:00 and
            // end 12:00 give a centre of 11:00; zooming in from a 2 h duration gives 30 min, from
            // 10:45 to 11:15.
            TimeSpan sTimeEtime = timelineTrackBar.EndTime.Subtract(timelineTrackBar.StartTime);
            DateTime timeline = timelineTrackBar.StartTime.AddSeconds(sTimeEtime.TotalSeconds / 2);


            // Each zoom stops and restarts the timer, so a run of wheel steps defers the
            // trackbar-moved event until the wheel has been idle.
            timelineTrackBar.CenterTimeline(timeline, duration, false);
            if (CameraAnalysisZoomTimer.Enabled)
                CameraAnalysisZoomTimer.Stop();
            CameraAnalysisZoomTimer.Start();
        }
        /// <summary>
        /// Pairs with AdjustDuration: the timer runs only between a zoom and the moment this
        /// handler stops it.
        /// </summary>
        void CameraAnalysisZoomTimer_Tick(object sender, EventArgs e)
        {
            // Fires the trackbar-moved event only after more than 3 seconds without a zoom; at the
            // 1000 ms interval, ticks 1 to 3 after the last wheel step return early and a later
            // tick fires once and stops the timer.
            int idleTimeInSeconds = DateTime.Now.Subtract(lastMouseWheelTimeStamp).Seconds;
            if (idleTimeInSeconds <= 3)
                return;
            // Listeners see one moved event for a whole burst of zoom steps rather than one per
            // step.
            trackbarTimeline.FireTrackbarMoved();
            CameraAnalysisZoomTimer.Stop();
        }
        /// <summary>
        /// The components container owns the tooltip, the image lists, timerTimeline and both
        /// context menus, because they were constructed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from outside to show or hide the centre-time readout together with the trackbar's
        /// centre line.
        /// </summary>
        public void ShowTimeLabel(bool show)
        {
            labelCursorTime.Visible = show;
            trackbarTimeline.DrawCenterLine = show;
            // The label shows the centre time at the trackbar's horizontal middle, matching the
            // centre line.
            DateTime date = trackbarTimeline.CenterTime;
            labelCursorTime.Text = string.Format("{0} {1}", date.ToShortDateString(), date.ToLongTimeString());
            // With the 1232-pixel design width, the label's left edge goes to X 616 at the top of
            // the bottom panel.
            labelCursorTime.Location = new Point(trackbarTimeline.Width / 2, 0);
        }

        /// <summary>
        /// Exactly one of Play and Pause is enabled at any time.
        /// </summary>
        public void SetPauseImage(bool showPause)
        {
            // True enables Pause and disables Play; false does the reverse.
            if (showPause == true)
            {
                buttonPlay.Enabled = false;
                buttonPause.Enabled = true;
            }
            else
            {
                buttonPlay.Enabled = true;
                buttonPause.Enabled = false;
            }
        }

        private void buttonTalk_MouseDown(object sender, MouseEventArgs e)
        {
            // Press starts push-to-talk with true; the MouseUp handler sends false on release.
            FireButtonTalk_MouseDownStateChanged(true);
        }

        /// <summary>
        /// Raised only from the talk button's mouse down and mouse up handlers.
        /// </summary>
        public event BooleanHandler ButtonTalkStateChanged;
        private void FireButtonTalk_MouseDownStateChanged(Boolean IsClicked)
        {
            // With no subscribers, the press and the release are both dropped.
            if (ButtonTalkStateChanged == null)
                return;
            ButtonTalkStateChanged(IsClicked);
        }

        private void buttonTalk_MouseUp(object sender, MouseEventArgs e)
        {
            FireButtonTalk_MouseDownStateChanged(false);
        }

        /// <summary>
        /// Hooked up by the designer; it runs in addition to the focus handler added in the
        /// constructor.
        /// </summary>
        private void trackbarTimeline_MouseEnter(object sender, EventArgs e)
        {
            // A bookmark hit from an earlier move shows its details on re-entry; otherwise the
            // cursor time is shown.
            if (trackbarTimeline.CursorHitAreaBookMark != null)
            {
                labelBookmarkInfo.Visible = true;
            }
            else 
                labelCursorTime.Visible = true;
        }

        /// <summary>
        /// Bookmark hit-testing runs first because it sets the text and visibility of both floating
        /// labels; the cursor label is then positioned.
        /// </summary>
        private void trackbarTimeline_MouseMove(object sender, MouseEventArgs e)
        {
            // Read once and passed down, so the label text and the hit test use the same time.
            DateTime dt = trackbarTimeline.TimeAtMousePosition;
            TrackbarTimelineBookmarkSelection(dt, e);
            Point pt;
            // Keeps the label's right edge inside the control. For example, with Right 1232 and a
            // label 159 wide, a pointer at X 1100 puts the label at 1073.
            if (e.Location.X + labelCursorTime.Width > this.Right)
                pt = new Point(this.Right - labelCursorTime.Width, 0);
            else
                pt = new Point(e.Location.X, 0);

            labelCursorTime.Location = pt;
            // Pumps pending messages so the moved label repaints during the drag; other handlers
            // can run before this method returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Only hides the labels; the context menu chosen by the last move stays assigned to the
        /// trackbar.
        /// </summary>
        private void trackbarTimeline_MouseLeave(object sender, EventArgs e)
        {
            // Both floating labels are hidden whenever the pointer leaves the timeline.
            labelCursorTime.Visible = false;
            labelBookmarkInfo.Visible = false;
        }
        //Bookmarking
        private void TrackbarTimelineBookmarkSelection(DateTime dt, MouseEventArgs e)
        {

            // Records the time under the pointer so a bookmark added from the context menu is
            // placed there.
            Builder.ControllerPanel.timeLineControls.trackbarTimeline.BookMarkPosition = this.trackbarTimeline.TimeAtMousePosition;
           // _bookmarks maps each bookmark to its hit area. When no area contains the point,
           // FirstOrDefault yields a default pair whose Key is null.
           var clickedbookmark = this.trackbarTimeline._bookmarks.FirstOrDefault(x => x.Value.Contains(e.Location)).Key;
           if (clickedbookmark != null)
           {
               // Set only on a hit and not cleared in the other branch, so it keeps the last
               // bookmark the pointer touched.
               Builder.ControllerPanel.timeLineControls.trackbarTimeline.CursorHitAreaBookMark = clickedbookmark;
               // When bookmarks are not enabled, this branch leaves the current context menu as it
               // is.
               if(Builder.CoordinatorController.IsBookmarkEnabled)
                    trackbarTimeline.ContextMenuStrip = contextMenuStripBookMark;
               // Built afresh on each move over a bookmark, so edits to the title or notes show on
               // the next hover.
               StringBuilder tooltipText = new StringBuilder();
               // Tooltip layout is "Title - date time", with notes, if any, on the next line.
               tooltipText.Append(string.Format("{0} - {1} {2}", clickedbookmark.Title, clickedbookmark.Timestamp.ToShortDateString(), clickedbookmark.Timestamp.ToLongTimeString()));
               if (!String.IsNullOrEmpty(clickedbookmark.Notes))
                   tooltipText.Append(String.Format("{0}{1}", Environment.NewLine, clickedbookmark.Notes));
               labelBookmarkInfo.Text = tooltipText.ToString();
               labelCursorTime.Visible = false;
               labelBookmarkInfo.Visible = true;
               // Follows the pointer's X and sits at the top of the bottom panel.
               labelBookmarkInfo.Location = new Point(e.Location.X, 0);
           }
           else
           {
               // Away from any bookmark, the menu offers only Add, or no menu at all while
               // bookmarks are disabled.
               if (Builder.CoordinatorController.IsBookmarkEnabled)
                   this.trackbarTimeline.ContextMenuStrip = contextMenuStripBookmarkAdd;
               else
                   this.trackbarTimeline.ContextMenuStrip = null;
               // Uses the same date and time format as ShowTimeLabel.
               labelCursorTime.Text = string.Format("{0} {1}", dt.ToShortDateString(), dt.ToLongTimeString());
               labelCursorTime.Visible = true;
               labelBookmarkInfo.Visible = false;
           }
        }

        /// <summary>
        /// Calls BookmarkToolTip once per tooltip, so all four get the same note under the same
        /// licence state.
        /// </summary>
        public void RefreshTimelineBookMarkControlsLicenseStatus(bool enable)
        {
            
            // Rebuilds the four bookmark tooltips with the current licence note appended. The note
            // is empty when no warning applies.
            toolTip.SetToolTip(buttonBookmarkAdd.PictureBox, CoordinatorText.GetText(TextId.moduleBookmarkAdd)+ BookmarkToolTip()); 
            toolTip.SetToolTip(bitmapBookmarkShowHide.PictureBox, CoordinatorText.GetText(TextId.moduleHideShow) + BookmarkToolTip());
            toolTip.SetToolTip(bitmapButtonBookmarkNext.PictureBox, CoordinatorText.GetText(TextId.moduleBookmarkNext) + BookmarkToolTip());
            toolTip.SetToolTip(bitmapButtonBookmarkPrevious.PictureBox, CoordinatorText.GetText(TextId.moduleBookmarkPrevious) + BookmarkToolTip());
        }

        /// <summary>
        /// Returns either an empty string or "\r\nNote: " followed by one licence message, for
        /// appending to a tooltip.
        /// </summary>
        public string BookmarkToolTip()
        {
            // The note starts on a new line so it sits below the base tooltip text.
            string retStr = "\r\nNote: ";
            // Read once into a local, so every check below tests the same licence object.
            FenvoBex.TruNav.Common.License license = Builder.CoordinatorLicensingUi.License;
            // A licence outside the licence region adds no note, but a missing licence always
            // reports invalid.
            if (license != null && !license.IsLicenseRegion)
                return string.Empty;

            if (license == null)
                return retStr + CoordinatorText.GetText(TextId.textLicenseInvalid);

            // Checks run in order, so an evaluating licence shows the expiry warning even if it is
            // also flagged expired. Failed states show the expired text with
            // DaysTotalInEvaluationPeriod filled in.
            if (license.IsEvaluating)
                return retStr + Builder.CoordinatorLicensingUi.ExpirationWarningMessage;
            else if (license.IsExpired || license.IsInvalid ||
                     license.IsLocked || license.IsTampered)
                return retStr + string.Format(CoordinatorText.GetText(TextId.textLicenseExpired),
                                              Builder.CoordinatorLicensingUi.License.
                                                  DaysTotalInEvaluationPeriod);
            else if (!license.IsPermanent)
                return retStr + CoordinatorText.GetText(TextId.textEnableSoftware);

            // Reached by a permanent licence inside the licence region that is not evaluating,
            // expired, invalid, locked or tampered.
            return string.Empty;
        }

        // context menu for adding bookmark
        private void toolStripMenuItemBookmarkAdd_Click(object sender, EventArgs e)
        {
            FireAddBookmark();
        }
        public event UniversalHandler BookmarkAdd;
        /// <summary>
        /// Shared by the context-menu item and the add button; each sets BookMarkPosition before
        /// calling, from the pointer time or from the play time.
        /// </summary>
        private void FireAddBookmark()
        {
            // With no subscribers, neither the add nor the show/hide event is raised.
            if (BookmarkAdd == null)
                return;
            BookmarkAdd();
            
            // Runs after the add handlers return, and only when the trackbar's IsBookmarkEnabled
            // is false.
            if(!this.trackbarTimeline.IsBookmarkEnabled)
                this.FireBookmarkShowHide();
        }

        // context menu for edit bookmark
        public event UniversalHandler BookmarkEdit;
        private void FireEditBookmark()
        {
            if (BookmarkEdit == null)
                return;
            BookmarkEdit();
        }

        // context menu for delete bookmark
        public event UniversalHandler BookmarkDelete;
        private void FireDeleteBookmark()
        {
            if (BookmarkDelete == null)
                return;
            BookmarkDelete();
        }

        // context menu for play bookmark
        public event UniversalHandler BookmarkPlay;
        private void FireBookmarkPlay()
        {
            if (BookmarkPlay == null)
                return;
            BookmarkPlay();
        }

        public event UniversalHandler BookmarkShowHide;
        /// <summary>
        /// Public so that other code can toggle bookmark visibility as well; FireAddBookmark also
        /// calls it.
        /// </summary>
        public void FireBookmarkShowHide()
        {
            if (BookmarkShowHide == null)
                return;
            BookmarkShowHide();
        }

        public event BookmarkPlayHandler BookmarkPlaySeek;
        /// <summary>
        /// Takes the result of BookmarkPrevious or BookmarkNext on the trackbar.
        /// </summary>
        private void FireBookmarkPlaySeek(BookmarkInfo bookmark)
        {
            // BookmarkPrevious and BookmarkNext can return null; nothing is raised then.
            if (bookmark == null)
                return;
            if (BookmarkPlaySeek == null)
                return;
            BookmarkPlaySeek(bookmark);
        }

        private void toolStripMenuItemBookmarkDelete_Click(object sender, EventArgs e)
        {
            FireDeleteBookmark();
        }

        private void toolStripMenuItemBookmarkEdit_Click(object sender, EventArgs e)
        {
            FireEditBookmark();
        }

        /// <summary>
        /// Puts up the wait cursor before the add handlers run.
        /// </summary>
        private void buttonBookmark_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The add button places the bookmark at the play time, not at the last pointer
            // position over the timeline.
            Builder.ControllerPanel.timeLineControls.trackbarTimeline.BookMarkPosition = this.trackbarTimeline.PlayTime;
            FireAddBookmark();
        }

        private void toolStripMenuItemBookmarkPlay_Click(object sender, EventArgs e)
        {
            FireBookmarkPlay();
        }

        private void bitmapBookmarkHide_Click(object sender, EventArgs e)
        {
            FireBookmarkShowHide();
        }

        private void bitmapButtonBookmarkPrevious_Click(object sender, EventArgs e)
        {
            // Searches from the trackbar's own state, and the result goes straight to
            // FireBookmarkPlaySeek.
            BookmarkInfo bi = Builder.ControllerPanel.timeLineControls.trackbarTimeline.BookmarkPrevious();
            FireBookmarkPlaySeek(bi);
        }

        private void bitmapButtonBookmarkNext_Click(object sender, EventArgs e)
        {
            BookmarkInfo bi = Builder.ControllerPanel.timeLineControls.trackbarTimeline.BookmarkNext();
            FireBookmarkPlaySeek(bi);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds three stacked panels: the top panel holds the playback, stream-switch and action
        /// buttons; the middle panel holds the trackbar; the docked bottom panel holds the legend,
        /// the bookmark and zoom buttons and the floating labels. Images come from the control's
        /// resources, and layout is suspended until every property has been set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimelineControls));
            this.selectedLabel = new Label();
            this.timerTimeline = new Timer(this.components);
            this.panelMiddle = new Panel();
            this.trackbarTimeline = new TimelineTrackBar();
            this.contextMenuStripBookmarkAdd = new ContextMenuStrip(this.components);
            this.toolStripMenuItemBookmarkAdd = new ToolStripMenuItem();
            this.bitmapBookmarkShowHide = new BitmapButton();
            this.labelBookmarkInfo = new Label();
            this.imageListScrollButtons = new ImageList(this.components);
            this.toolTip = new ToolTip(this.components);
            this.buttonGoto = new BitmapButton();
            this.buttonCenter = new BitmapButton();
            this.buttonZoomOut = new BitmapButton();
            this.buttonZoomIn = new BitmapButton();
            this.buttonTalk = new BitmapButton();
            this.buttonPtz = new BitmapButton();
            this.buttonExportSnapshot = new BitmapButton();
            this.buttonExportVideo = new BitmapButton();
            this.buttonBookmarkAdd = new BitmapButton();
            this.bitmapButtonBookmarkPrevious = new BitmapButton();
            this.bitmapButtonBookmarkNext = new BitmapButton();
            this.panelTop = new Panel();
            this.panelPlaybackButtons = new Panel();
            this.buttonRecording = new PlaybackButton();
            this.imageListRecord = new ImageList(this.components);
            this.buttonFramePrevious = new PlaybackButton();
            this.imageListFramePrevious = new ImageList(this.components);
            this.buttonRewind = new PlaybackButton();
            this.imageListRewind = new ImageList(this.components);
            this.buttonFrameNext = new PlaybackButton();
            this.imageListFrameNext = new ImageList(this.components);
            this.buttonPause = new PlaybackButton();
            this.imageListPause = new ImageList(this.components);
            this.buttonFastForward = new PlaybackButton();
            this.imageListFastForward = new ImageList(this.components);
            this.buttonPlay = new PlaybackButton();
            this.imageListPlay = new ImageList(this.components);
            this.panelControllerButtons = new FlowLayoutPanel();
            this.flowLayoutPanelStreamSwitching = new FlowLayoutPanel();
            this.switchButtonLivePlayback = new SwitchButton();
            this.switchButtonMainSubstream = new SwitchButton();
            this.switchButtonBandwidthHighLow = new SwitchButton();
            this.panelBottom = new Panel();
            this.labelCursorTime = new Label();
            this.panelBottomButtons = new Panel();
            this.panelLegends = new Panel();
            this.pictureBoxLogicalEvent = new PictureBox();
            this.labelLegendLogicalEventFiltering = new Label();
            this.textLabelLegendAccessPanel = new Label();
            this.pictureBoxAccessPanel = new PictureBox();
            this.labelLegendVideoLoss = new Label();
            this.pictureBoxVideoLoss = new PictureBox();
            this.labelLegendOther = new Label();
            this.pictureBoxOther = new PictureBox();
            this.labelLegendText = new Label();
            this.pictureBoxText = new PictureBox();
            this.labelLegendVca = new Label();
            this.pictureBoxVca = new PictureBox();
            this.pictureBoxConstant = new PictureBox();
            this.labelLegendMotion = new Label();
            this.pictureBox2 = new PictureBox();
            this.labelLegendRecording = new Label();
            this.pictureBox3 = new PictureBox();
            this.labelLegendAlarm = new Label();
            this.contextMenuStripBookMark = new ContextMenuStrip(this.components);
            this.toolStripMenuItemBookmarkEdit = new ToolStripMenuItem();
            this.toolStripMenuItemBookmarkDelete = new ToolStripMenuItem();
            this.toolStripMenuItemBookmarkPlay = new ToolStripMenuItem();
            this.panelMiddle.SuspendLayout();
            this.contextMenuStripBookmarkAdd.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelPlaybackButtons.SuspendLayout();
            this.panelControllerButtons.SuspendLayout();
            this.flowLayoutPanelStreamSwitching.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelBottomButtons.SuspendLayout();
            this.panelLegends.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxLogicalEvent)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxAccessPanel)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxVideoLoss)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxOther)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxText)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxVca)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxConstant)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.contextMenuStripBookMark.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectedLabel
            // 
            this.selectedLabel.Location = new Point(0, 0);
            this.selectedLabel.Name = "selectedLabel";
            this.selectedLabel.Size = new Size(88, 24);
            this.selectedLabel.TabIndex = 0;
            this.selectedLabel.Text = "selectedLabel";
            // 
            // timerTimeline
            // 
            this.timerTimeline.Interval = 250;
            // 
            // panelMiddle
            // 
            this.panelMiddle.BackColor = Color.Transparent;
            this.panelMiddle.Controls.Add(this.trackbarTimeline);
            this.panelMiddle.Dock = DockStyle.Top;
            this.panelMiddle.Location = new Point(0, 46);
            this.panelMiddle.Margin = new Padding(0);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new Size(1232, 39);
            this.panelMiddle.TabIndex = 12;
            // 
            // trackbarTimeline
            // 
            this.trackbarTimeline.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.trackbarTimeline.BackColor = Color.GhostWhite;
            this.trackbarTimeline.BackgroundColor = Color.GhostWhite;
            this.trackbarTimeline.CenterTime = new DateTime(2013, 6, 19, 10, 57, 1, 156);
            this.trackbarTimeline.ContextMenuStrip = this.contextMenuStripBookmarkAdd;
            this.trackbarTimeline.DrawCenterLine = false;
            this.trackbarTimeline.DrawCursors = false;
            this.trackbarTimeline.DrawSelectionCursor = false;
            this.trackbarTimeline.GridlineColor = Color.Black;
            this.trackbarTimeline.Location = new Point(0, 0);
            this.trackbarTimeline.Margin = new Padding(0);
            this.trackbarTimeline.MouseDisabled = false;
            this.trackbarTimeline.Name = "trackbarTimeline";
            this.trackbarTimeline.PlayTime = new DateTime(2013, 6, 19, 10, 57, 1, 156);
            this.trackbarTimeline.SelectionColor = Color.FromArgb(122, 184, 0);
            this.trackbarTimeline.SelectionEndTime = new DateTime(2013, 6, 19, 10, 57, 1, 156);
            this.trackbarTimeline.SelectionStartTime = new DateTime(2013, 6, 19, 10, 57, 1, 156);
            this.trackbarTimeline.Size = new Size(1232, 39);
            this.trackbarTimeline.TabIndex = 11;
            this.trackbarTimeline.MouseEnter += new EventHandler(this.trackbarTimeline_MouseEnter);
            this.trackbarTimeline.MouseLeave += new EventHandler(this.trackbarTimeline_MouseLeave);
            this.trackbarTimeline.MouseMove += new MouseEventHandler(this.trackbarTimeline_MouseMove);
            // 
            // contextMenuStripBookmarkAdd
            // 
            this.contextMenuStripBookmarkAdd.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuItemBookmarkAdd});
            this.contextMenuStripBookmarkAdd.Name = "contextMenuStripBookMark";
            this.contextMenuStripBookmarkAdd.Size = new Size(154, 26);
            // 
            // toolStripMenuItemBookmarkAdd
            // 
            this.toolStripMenuItemBookmarkAdd.Name = "toolStripMenuItemBookmarkAdd";
            this.toolStripMenuItemBookmarkAdd.Size = new Size(153, 22);
            this.toolStripMenuItemBookmarkAdd.Text = "Add Bookmark";
            this.toolStripMenuItemBookmarkAdd.Click += new EventHandler(this.toolStripMenuItemBookmarkAdd_Click);
            // 
            // bitmapBookmarkShowHide
            // 
            this.bitmapBookmarkShowHide.BackColor = Color.Transparent;
            this.bitmapBookmarkShowHide.BorderShape = BorderShapes.Rectangle;
            this.bitmapBookmarkShowHide.DrawSelection = true;
            this.bitmapBookmarkShowHide.Image = ((Image)(resources.GetObject("bitmapBookmarkShowHide.Image")));
            this.bitmapBookmarkShowHide.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.bitmapBookmarkShowHide.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.bitmapBookmarkShowHide.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.bitmapBookmarkShowHide.ImageTransparentColor = Color.Empty;
            this.bitmapBookmarkShowHide.Location = new Point(69, 2);
            this.bitmapBookmarkShowHide.Margin = new Padding(0);
            this.bitmapBookmarkShowHide.Name = "bitmapBookmarkShowHide";
            this.bitmapBookmarkShowHide.SelectedBorderColor = Color.Black;
            this.bitmapBookmarkShowHide.Size = new Size(24, 24);
            this.bitmapBookmarkShowHide.TabIndex = 20;
            this.bitmapBookmarkShowHide.Toggle = false;
            this.bitmapBookmarkShowHide.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapBookmarkShowHide, "Bookmark Show or Hide");
            this.bitmapBookmarkShowHide.Click += new EventHandler(this.bitmapBookmarkHide_Click);
            // 
            // labelBookmarkInfo
            // 
            this.labelBookmarkInfo.AutoSize = true;
            this.labelBookmarkInfo.BackColor = Color.Transparent;
            this.labelBookmarkInfo.BorderStyle = BorderStyle.FixedSingle;
            this.labelBookmarkInfo.FlatStyle = FlatStyle.System;
            this.labelBookmarkInfo.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelBookmarkInfo.ForeColor = Color.Black;
            this.labelBookmarkInfo.Location = new Point(878, 2);
            this.labelBookmarkInfo.Name = "labelBookmarkInfo";
            this.labelBookmarkInfo.Size = new Size(124, 17);
            this.labelBookmarkInfo.TabIndex = 23;
            this.labelBookmarkInfo.Text = "2010-03-12 13:53:22";
            this.labelBookmarkInfo.Visible = false;
            // 
            // imageListScrollButtons
            // 
            this.imageListScrollButtons.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListScrollButtons.ImageStream")));
            this.imageListScrollButtons.TransparentColor = Color.Lime;
            this.imageListScrollButtons.Images.SetKeyName(0, "Timeline_ScrollRight.png");
            this.imageListScrollButtons.Images.SetKeyName(1, "Timeline_ScrollLeft.png");
            // 
            // buttonGoto
            // 
            this.buttonGoto.BackColor = Color.Transparent;
            this.buttonGoto.BackgroundImageLayout = ImageLayout.Stretch;
            this.buttonGoto.BorderShape = BorderShapes.Rectangle;
            this.buttonGoto.DrawSelection = true;
            this.buttonGoto.Image = ((Image)(resources.GetObject("buttonGoto.Image")));
            this.buttonGoto.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.buttonGoto.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.buttonGoto.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.buttonGoto.ImageTransparentColor = Color.Black;
            this.buttonGoto.Location = new Point(193, 1);
            this.buttonGoto.Margin = new Padding(0);
            this.buttonGoto.MinimumSize = new Size(20, 20);
            this.buttonGoto.Name = "buttonGoto";
            this.buttonGoto.SelectedBorderColor = Color.Black;
            this.buttonGoto.Size = new Size(24, 24);
            this.buttonGoto.TabIndex = 10;
            this.buttonGoto.Toggle = false;
            this.buttonGoto.ToggleImage = null;
            this.toolTip.SetToolTip(this.buttonGoto, "Go to a specific date and time");
            // 
            // buttonCenter
            // 
            this.buttonCenter.BackColor = Color.Transparent;
            this.buttonCenter.BorderShape = BorderShapes.Rectangle;
            this.buttonCenter.DrawSelection = true;
            this.buttonCenter.Image = ((Image)(resources.GetObject("buttonCenter.Image")));
            this.buttonCenter.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.buttonCenter.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.buttonCenter.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.buttonCenter.ImageTransparentColor = Color.Black;
            this.buttonCenter.Location = new Point(162, 2);
            this.buttonCenter.Margin = new Padding(1, 0, 1, 0);
            this.buttonCenter.MinimumSize = new Size(18, 18);
            this.buttonCenter.Name = "buttonCenter";
            this.buttonCenter.SelectedBorderColor = Color.Black;
            this.buttonCenter.Size = new Size(24, 24);
            this.buttonCenter.TabIndex = 20;
            this.buttonCenter.Toggle = false;
            this.buttonCenter.ToggleImage = null;
            this.toolTip.SetToolTip(this.buttonCenter, "Center the Timeline");
            // 
            // buttonZoomOut
            // 
            this.buttonZoomOut.BackColor = Color.Transparent;
            this.buttonZoomOut.BorderShape = BorderShapes.Rectangle;
            this.buttonZoomOut.DrawSelection = true;
            this.buttonZoomOut.Image = ((Image)(resources.GetObject("buttonZoomOut.Image")));
            this.buttonZoomOut.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.buttonZoomOut.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.buttonZoomOut.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.buttonZoomOut.ImageTransparentColor = Color.Empty;
            this.buttonZoomOut.Location = new Point(100, 2);
            this.buttonZoomOut.Margin = new Padding(0);
            this.buttonZoomOut.Name = "buttonZoomOut";
            this.buttonZoomOut.SelectedBorderColor = Color.Black;
            this.buttonZoomOut.Size = new Size(24, 24);
            this.buttonZoomOut.TabIndex = 19;
            this.buttonZoomOut.Toggle = false;
            this.buttonZoomOut.ToggleImage = null;
            this.toolTip.SetToolTip(this.buttonZoomOut, "Zoom Out");
            // 
            // buttonZoomIn
            // 
            this.buttonZoomIn.BackColor = Color.Transparent;
            this.buttonZoomIn.BorderShape = BorderShapes.Rectangle;
            this.buttonZoomIn.DrawSelection = true;
            this.buttonZoomIn.Image = ((Image)(resources.GetObject("buttonZoomIn.Image")));
            this.buttonZoomIn.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.buttonZoomIn.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.buttonZoomIn.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.buttonZoomIn.ImageTransparentColor = Color.Empty;
            this.buttonZoomIn.Location = new Point(131, 2);
            this.buttonZoomIn.Margin = new Padding(1, 0, 1, 0);
            this.buttonZoomIn.Name = "buttonZoomIn";
            this.buttonZoomIn.SelectedBorderColor = Color.Black;
            this.buttonZoomIn.Size = new Size(24, 24);
            this.buttonZoomIn.TabIndex = 14;
            this.buttonZoomIn.Toggle = false;
            this.buttonZoomIn.ToggleImage = null;
            this.toolTip.SetToolTip(this.buttonZoomIn, "Zoom In");
            // 
            // buttonTalk
            // 
            this.buttonTalk.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonTalk.BackColor = Color.Transparent;
            this.buttonTalk.BackgroundImageLayout = ImageLayout.Stretch;
            this.buttonTalk.BorderShape = BorderShapes.Rectangle;
            this.buttonTalk.DrawSelection = true;
            this.buttonTalk.Image = ((Image)(resources.GetObject("buttonTalk.Image")));
            this.buttonTalk.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.buttonTalk.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.buttonTalk.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.buttonTalk.ImageTransparentColor = Color.Empty;
            this.buttonTalk.Location = new Point(128, 5);
            this.buttonTalk.Margin = new Padding(0, 5, 0, 0);
            this.buttonTalk.MinimumSize = new Size(30, 30);
            this.buttonTalk.Name = "buttonTalk";
            this.buttonTalk.SelectedBorderColor = Color.Black;
            this.buttonTalk.Size = new Size(32, 32);
            this.buttonTalk.TabIndex = 14;
            this.buttonTalk.Toggle = false;
            this.buttonTalk.ToggleImage = null;
            this.toolTip.SetToolTip(this.buttonTalk, "Push to Talk");
            // 
            // buttonPtz
            // 
            this.buttonPtz.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonPtz.BackColor = Color.Transparent;
            this.buttonPtz.BackgroundImageLayout = ImageLayout.Stretch;
            this.buttonPtz.BorderShape = BorderShapes.Rectangle;
            this.buttonPtz.DrawSelection = true;
            this.buttonPtz.Image = ((Image)(resources.GetObject("buttonPtz.Image")));
            this.buttonPtz.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.buttonPtz.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.buttonPtz.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.buttonPtz.ImageTransparentColor = Color.Empty;
            this.buttonPtz.Location = new Point(96, 6);
            this.buttonPtz.Margin = new Padding(0, 6, 0, 0);
            this.buttonPtz.MinimumSize = new Size(30, 30);
            this.buttonPtz.Name = "buttonPtz";
            this.buttonPtz.SelectedBorderColor = Color.Black;
            this.buttonPtz.Size = new Size(32, 32);
            this.buttonPtz.TabIndex = 21;
            this.buttonPtz.Toggle = false;
            this.buttonPtz.ToggleImage = null;
            this.toolTip.SetToolTip(this.buttonPtz, "Show PTZ Controls");
            // 
            // buttonExportSnapshot
            // 
            this.buttonExportSnapshot.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.buttonExportSnapshot.BackColor = Color.Transparent;
            this.buttonExportSnapshot.BackgroundImageLayout = ImageLayout.Stretch;
            this.buttonExportSnapshot.BorderShape = BorderShapes.Rectangle;
            this.buttonExportSnapshot.DrawSelection = true;
            this.buttonExportSnapshot.Image = ((Image)(resources.GetObject("buttonExportSnapshot.Image")));
            this.buttonExportSnapshot.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.buttonExportSnapshot.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.buttonExportSnapshot.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.buttonExportSnapshot.ImageTransparentColor = Color.Magenta;
            this.buttonExportSnapshot.Location = new Point(64, 5);
            this.buttonExportSnapshot.Margin = new Padding(0, 5, 0, 0);
            this.buttonExportSnapshot.MinimumSize = new Size(30, 30);
            this.buttonExportSnapshot.Name = "buttonExportSnapshot";
            this.buttonExportSnapshot.SelectedBorderColor = Color.Black;
            this.buttonExportSnapshot.Size = new Size(32, 32);
            this.buttonExportSnapshot.TabIndex = 8;
            this.buttonExportSnapshot.Toggle = false;
            this.buttonExportSnapshot.ToggleImage = null;
            this.toolTip.SetToolTip(this.buttonExportSnapshot, "Save a snapshot");
            // 
            // buttonExportVideo
            // 
            this.buttonExportVideo.BackColor = Color.Transparent;
            this.buttonExportVideo.BackgroundImageLayout = ImageLayout.Stretch;
            this.buttonExportVideo.BorderShape = BorderShapes.Rectangle;
            this.buttonExportVideo.DrawSelection = true;
            this.buttonExportVideo.Image = ((Image)(resources.GetObject("buttonExportVideo.Image")));
            this.buttonExportVideo.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.buttonExportVideo.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.buttonExportVideo.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.buttonExportVideo.ImageTransparentColor = Color.Empty;
            this.buttonExportVideo.Location = new Point(32, 4);
            this.buttonExportVideo.Margin = new Padding(0, 4, 0, 0);
            this.buttonExportVideo.MinimumSize = new Size(30, 30);
            this.buttonExportVideo.Name = "buttonExportVideo";
            this.buttonExportVideo.SelectedBorderColor = Color.Black;
            this.buttonExportVideo.Size = new Size(32, 32);
            this.buttonExportVideo.TabIndex = 9;
            this.buttonExportVideo.Toggle = false;
            this.buttonExportVideo.ToggleImage = null;
            this.toolTip.SetToolTip(this.buttonExportVideo, "Export video clip");
            // 
            // buttonBookmarkAdd
            // 
            this.buttonBookmarkAdd.BackColor = Color.Transparent;
            this.buttonBookmarkAdd.BackgroundImageLayout = ImageLayout.Stretch;
            this.buttonBookmarkAdd.BorderShape = BorderShapes.Rectangle;
            this.buttonBookmarkAdd.DrawSelection = true;
            this.buttonBookmarkAdd.Image = ((Image)(resources.GetObject("buttonBookmarkAdd.Image")));
            this.buttonBookmarkAdd.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.buttonBookmarkAdd.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.buttonBookmarkAdd.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.buttonBookmarkAdd.ImageTransparentColor = Color.Empty;
            this.buttonBookmarkAdd.Location = new Point(0, 4);
            this.buttonBookmarkAdd.Margin = new Padding(0, 4, 0, 0);
            this.buttonBookmarkAdd.MinimumSize = new Size(30, 30);
            this.buttonBookmarkAdd.Name = "buttonBookmarkAdd";
            this.buttonBookmarkAdd.SelectedBorderColor = Color.Black;
            this.buttonBookmarkAdd.Size = new Size(32, 32);
            this.buttonBookmarkAdd.TabIndex = 25;
            this.buttonBookmarkAdd.Toggle = false;
            this.buttonBookmarkAdd.ToggleImage = null;
            this.toolTip.SetToolTip(this.buttonBookmarkAdd, "Add Bookmark");
            this.buttonBookmarkAdd.Click += new EventHandler(this.buttonBookmark_Click);
            // 
            // bitmapButtonBookmarkPrevious
            // 
            this.bitmapButtonBookmarkPrevious.BackColor = Color.Transparent;
            this.bitmapButtonBookmarkPrevious.BorderShape = BorderShapes.Rectangle;
            this.bitmapButtonBookmarkPrevious.DrawSelection = true;
            this.bitmapButtonBookmarkPrevious.Image = ((Image)(resources.GetObject("bitmapButtonBookmarkPrevious.Image")));
            this.bitmapButtonBookmarkPrevious.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.bitmapButtonBookmarkPrevious.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.bitmapButtonBookmarkPrevious.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.bitmapButtonBookmarkPrevious.ImageTransparentColor = Color.Empty;
            this.bitmapButtonBookmarkPrevious.Location = new Point(7, 1);
            this.bitmapButtonBookmarkPrevious.Margin = new Padding(0);
            this.bitmapButtonBookmarkPrevious.Name = "bitmapButtonBookmarkPrevious";
            this.bitmapButtonBookmarkPrevious.SelectedBorderColor = Color.Black;
            this.bitmapButtonBookmarkPrevious.Size = new Size(24, 24);
            this.bitmapButtonBookmarkPrevious.TabIndex = 21;
            this.bitmapButtonBookmarkPrevious.Toggle = false;
            this.bitmapButtonBookmarkPrevious.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButtonBookmarkPrevious, "Zoom Out");
            this.bitmapButtonBookmarkPrevious.Click += new EventHandler(this.bitmapButtonBookmarkPrevious_Click);
            // 
            // bitmapButtonBookmarkNext
            // 
            this.bitmapButtonBookmarkNext.BackColor = Color.Transparent;
            this.bitmapButtonBookmarkNext.BorderShape = BorderShapes.Rectangle;
            this.bitmapButtonBookmarkNext.DrawSelection = true;
            this.bitmapButtonBookmarkNext.Image = ((Image)(resources.GetObject("bitmapButtonBookmarkNext.Image")));
            this.bitmapButtonBookmarkNext.ImageHoverGradientEndColor = Color.FromArgb(122, 184, 0);
            this.bitmapButtonBookmarkNext.ImageHoverGradientStartColor = Color.FromArgb(122, 184, 0);
            this.bitmapButtonBookmarkNext.ImagePressedColor = Color.FromArgb(122, 184, 0);
            this.bitmapButtonBookmarkNext.ImageTransparentColor = Color.Empty;
            this.bitmapButtonBookmarkNext.Location = new Point(38, 1);
            this.bitmapButtonBookmarkNext.Margin = new Padding(1, 0, 1, 0);
            this.bitmapButtonBookmarkNext.Name = "bitmapButtonBookmarkNext";
            this.bitmapButtonBookmarkNext.SelectedBorderColor = Color.Black;
            this.bitmapButtonBookmarkNext.Size = new Size(24, 24);
            this.bitmapButtonBookmarkNext.TabIndex = 22;
            this.bitmapButtonBookmarkNext.Toggle = false;
            this.bitmapButtonBookmarkNext.ToggleImage = null;
            this.toolTip.SetToolTip(this.bitmapButtonBookmarkNext, "Zoom In");
            this.bitmapButtonBookmarkNext.Click += new EventHandler(this.bitmapButtonBookmarkNext_Click);
            // 
            // panelTop
            // 
            this.panelTop.BackColor = Color.FromArgb(30, 30, 30);
            this.panelTop.BackgroundImageLayout = ImageLayout.Stretch;
            this.panelTop.BorderStyle = BorderStyle.FixedSingle;
            this.panelTop.Controls.Add(this.panelPlaybackButtons);
            this.panelTop.Controls.Add(this.panelControllerButtons);
            this.panelTop.Controls.Add(this.flowLayoutPanelStreamSwitching);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Margin = new Padding(0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(1232, 46);
            this.panelTop.TabIndex = 13;
            // 
            // panelPlaybackButtons
            // 
            this.panelPlaybackButtons.BackColor = Color.FromArgb(30, 30, 30);
            this.panelPlaybackButtons.Controls.Add(this.buttonRecording);
            this.panelPlaybackButtons.Controls.Add(this.buttonFramePrevious);
            this.panelPlaybackButtons.Controls.Add(this.buttonRewind);
            this.panelPlaybackButtons.Controls.Add(this.buttonFrameNext);
            this.panelPlaybackButtons.Controls.Add(this.buttonPause);
            this.panelPlaybackButtons.Controls.Add(this.buttonFastForward);
            this.panelPlaybackButtons.Controls.Add(this.buttonPlay);
            this.panelPlaybackButtons.Dock = DockStyle.Left;
            this.panelPlaybackButtons.Location = new Point(0, 0);
            this.panelPlaybackButtons.Name = "panelPlaybackButtons";
            this.panelPlaybackButtons.Size = new Size(263, 44);
            this.panelPlaybackButtons.TabIndex = 68;
            // 
            // buttonRecording
            // 
            this.buttonRecording.BackColor = Color.FromArgb(30, 30, 30);
            this.buttonRecording.ImageList = this.imageListRecord;
            this.buttonRecording.Location = new Point(224, 4);
            this.buttonRecording.Margin = new Padding(0);
            this.buttonRecording.Name = "buttonRecording";
            this.buttonRecording.Size = new Size(32, 32);
            this.buttonRecording.TabIndex = 54;
            // 
            // imageListRecord
            // 
            this.imageListRecord.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListRecord.ImageStream")));
            this.imageListRecord.Tag = PlaybackButton.CommandType.Record;
            this.imageListRecord.TransparentColor = Color.Transparent;
            this.imageListRecord.Images.SetKeyName(0, "Playback_Record_disabled.png");
            this.imageListRecord.Images.SetKeyName(1, "Playback_Record_hover.png");
            this.imageListRecord.Images.SetKeyName(2, "Playback_Record_normal.png");
            this.imageListRecord.Images.SetKeyName(3, "Playback_Record_normal.png");
            this.imageListRecord.Images.SetKeyName(4, "Playback_Record_On.png");
            // 
            // buttonFramePrevious
            // 
            this.buttonFramePrevious.BackColor = Color.Transparent;
            this.buttonFramePrevious.ImageList = this.imageListFramePrevious;
            this.buttonFramePrevious.Location = new Point(2, 4);
            this.buttonFramePrevious.Margin = new Padding(0);
            this.buttonFramePrevious.Name = "buttonFramePrevious";
            this.buttonFramePrevious.Size = new Size(32, 32);
            this.buttonFramePrevious.TabIndex = 57;
            // 
            // imageListFramePrevious
            // 
            this.imageListFramePrevious.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListFramePrevious.ImageStream")));
            this.imageListFramePrevious.Tag = PlaybackButton.CommandType.FrameBack;
            this.imageListFramePrevious.TransparentColor = Color.Transparent;
            this.imageListFramePrevious.Images.SetKeyName(0, "Playback_FramePrevious_disabled.png");
            this.imageListFramePrevious.Images.SetKeyName(1, "Playback_FramePrevious_hover.png");
            this.imageListFramePrevious.Images.SetKeyName(2, "Playback_FramePrevious_normal.png");
            this.imageListFramePrevious.Images.SetKeyName(3, "Playback_FramePrevious_normal.png");
            // 
            // buttonRewind
            // 
            this.buttonRewind.BackColor = Color.FromArgb(30, 30, 30);
            this.buttonRewind.ImageList = this.imageListRewind;
            this.buttonRewind.Location = new Point(39, 4);
            this.buttonRewind.Margin = new Padding(0);
            this.buttonRewind.Name = "buttonRewind";
            this.buttonRewind.Size = new Size(32, 32);
            this.buttonRewind.TabIndex = 56;
            // 
            // imageListRewind
            // 
            this.imageListRewind.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListRewind.ImageStream")));
            this.imageListRewind.Tag = PlaybackButton.CommandType.Rewind;
            this.imageListRewind.TransparentColor = Color.Transparent;
            this.imageListRewind.Images.SetKeyName(0, "Playback_Rewind_disabled.png");
            this.imageListRewind.Images.SetKeyName(1, "Playback_Rewind_hover.png");
            this.imageListRewind.Images.SetKeyName(2, "Playback_Rewind_normal.png");
            this.imageListRewind.Images.SetKeyName(3, "Playback_Rewind_normal.png");
            // 
            // buttonFrameNext
            // 
            this.buttonFrameNext.BackColor = Color.FromArgb(30, 30, 30);
            this.buttonFrameNext.ImageList = this.imageListFrameNext;
            this.buttonFrameNext.Location = new Point(187, 4);
            this.buttonFrameNext.Margin = new Padding(0);
            this.buttonFrameNext.Name = "buttonFrameNext";
            this.buttonFrameNext.Size = new Size(32, 32);
            this.buttonFrameNext.TabIndex = 53;
            // 
            // imageListFrameNext
            // 
            this.imageListFrameNext.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListFrameNext.ImageStream")));
            this.imageListFrameNext.Tag = PlaybackButton.CommandType.FrameNext;
            this.imageListFrameNext.TransparentColor = Color.Transparent;
            this.imageListFrameNext.Images.SetKeyName(0, "Playback_FrameNext_disabled.png");
            this.imageListFrameNext.Images.SetKeyName(1, "Playback_FrameNext_hover.png");
            this.imageListFrameNext.Images.SetKeyName(2, "Playback_FrameNext_normal.png");
            this.imageListFrameNext.Images.SetKeyName(3, "Playback_FrameNext_normal.png");
            // 
            // buttonPause
            // 
            this.buttonPause.BackColor = Color.FromArgb(30, 30, 30);
            this.buttonPause.ImageList = this.imageListPause;
            this.buttonPause.Location = new Point(76, 4);
            this.buttonPause.Margin = new Padding(0);
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new Size(32, 32);
            this.buttonPause.TabIndex = 58;
            // 
            // imageListPause
            // 
            this.imageListPause.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListPause.ImageStream")));
            this.imageListPause.Tag = PlaybackButton.CommandType.Pause;
            this.imageListPause.TransparentColor = Color.Transparent;
            this.imageListPause.Images.SetKeyName(0, "Playback_Pause_disabled.png");
            this.imageListPause.Images.SetKeyName(1, "Playback_Pause_hover.png");
            this.imageListPause.Images.SetKeyName(2, "Playback_Pause_normal.png");
            this.imageListPause.Images.SetKeyName(3, "Playback_Pause_normal.png");
            // 
            // buttonFastForward
            // 
            this.buttonFastForward.BackColor = Color.FromArgb(30, 30, 30);
            this.buttonFastForward.ImageList = this.imageListFastForward;
            this.buttonFastForward.Location = new Point(150, 4);
            this.buttonFastForward.Margin = new Padding(0);
            this.buttonFastForward.Name = "buttonFastForward";
            this.buttonFastForward.Size = new Size(32, 32);
            this.buttonFastForward.TabIndex = 52;
            // 
            // imageListFastForward
            // 
            this.imageListFastForward.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListFastForward.ImageStream")));
            this.imageListFastForward.Tag = PlaybackButton.CommandType.FastForward;
            this.imageListFastForward.TransparentColor = Color.Transparent;
            this.imageListFastForward.Images.SetKeyName(0, "Playback_FastForward_disabled.png");
            this.imageListFastForward.Images.SetKeyName(1, "Playback_FastForward_hover.png");
            this.imageListFastForward.Images.SetKeyName(2, "Playback_FastForward_normal.png");
            this.imageListFastForward.Images.SetKeyName(3, "Playback_FastForward_normal.png");
            // 
            // buttonPlay
            // 
            this.buttonPlay.BackColor = Color.FromArgb(30, 30, 30);
            this.buttonPlay.ImageList = this.imageListPlay;
            this.buttonPlay.Location = new Point(113, 4);
            this.buttonPlay.Margin = new Padding(0);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Size = new Size(32, 32);
            this.buttonPlay.TabIndex = 55;
            // 
            // imageListPlay
            // 
            this.imageListPlay.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListPlay.ImageStream")));
            this.imageListPlay.Tag = PlaybackButton.CommandType.Play;
            this.imageListPlay.TransparentColor = Color.Transparent;
            this.imageListPlay.Images.SetKeyName(0, "Playback_Play_disabled.png");
            this.imageListPlay.Images.SetKeyName(1, "Playback_Play_hover.png");
            this.imageListPlay.Images.SetKeyName(2, "Playback_Play_normal.png");
            this.imageListPlay.Images.SetKeyName(3, "Playback_Play_normal.png");
            // 
            // panelControllerButtons
            // 
            this.panelControllerButtons.BackColor = Color.FromArgb(30, 30, 30);
            this.panelControllerButtons.Controls.Add(this.buttonTalk);
            this.panelControllerButtons.Controls.Add(this.buttonPtz);
            this.panelControllerButtons.Controls.Add(this.buttonExportSnapshot);
            this.panelControllerButtons.Controls.Add(this.buttonExportVideo);
            this.panelControllerButtons.Controls.Add(this.buttonBookmarkAdd);
            this.panelControllerButtons.Dock = DockStyle.Right;
            this.panelControllerButtons.FlowDirection = FlowDirection.RightToLeft;
            this.panelControllerButtons.Location = new Point(1070, 0);
            this.panelControllerButtons.MaximumSize = new Size(150, 2);
            this.panelControllerButtons.MinimumSize = new Size(160, 44);
            this.panelControllerButtons.Name = "panelControllerButtons";
            this.panelControllerButtons.Size = new Size(160, 44);
            this.panelControllerButtons.TabIndex = 67;
            // 
            // flowLayoutPanelStreamSwitching
            // 
            this.flowLayoutPanelStreamSwitching.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanelStreamSwitching.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelStreamSwitching.Controls.Add(this.switchButtonLivePlayback);
            this.flowLayoutPanelStreamSwitching.Controls.Add(this.switchButtonMainSubstream);
            this.flowLayoutPanelStreamSwitching.Controls.Add(this.switchButtonBandwidthHighLow);
            this.flowLayoutPanelStreamSwitching.Location = new Point(266, 10);
            this.flowLayoutPanelStreamSwitching.Margin = new Padding(0);
            this.flowLayoutPanelStreamSwitching.MinimumSize = new Size(365, 22);
            this.flowLayoutPanelStreamSwitching.Name = "flowLayoutPanelStreamSwitching";
            this.flowLayoutPanelStreamSwitching.Size = new Size(771, 22);
            this.flowLayoutPanelStreamSwitching.TabIndex = 66;
            this.flowLayoutPanelStreamSwitching.WrapContents = false;
            // 
            // switchButtonLivePlayback
            // 
            this.switchButtonLivePlayback.BackColor = Color.FromArgb(30, 30, 30);
            this.switchButtonLivePlayback.ColorDisabled = Color.FromArgb(30, 30, 30);
            this.switchButtonLivePlayback.ColorOff = Color.FromArgb(50, 50, 50);
            this.switchButtonLivePlayback.ColorOn = Color.White;
            this.switchButtonLivePlayback.Location = new Point(0, 0);
            this.switchButtonLivePlayback.Margin = new Padding(0);
            this.switchButtonLivePlayback.MinimumSize = new Size(114, 1);
            this.switchButtonLivePlayback.Name = "switchButtonLivePlayback";
            this.switchButtonLivePlayback.Size = new Size(163, 22);
            this.switchButtonLivePlayback.State = SwitchButton.ButtonState.Off;
            this.switchButtonLivePlayback.StateOffText = "Live";
            this.switchButtonLivePlayback.StateOnText = "Playback";
            this.switchButtonLivePlayback.TabIndex = 68;
            // 
            // switchButtonMainSubstream
            // 
            this.switchButtonMainSubstream.BackColor = Color.FromArgb(30, 30, 30);
            this.switchButtonMainSubstream.ColorDisabled = Color.FromArgb(30, 30, 30);
            this.switchButtonMainSubstream.ColorOff = Color.FromArgb(50, 50, 50);
            this.switchButtonMainSubstream.ColorOn = Color.White;
            this.switchButtonMainSubstream.Location = new Point(173, 0);
            this.switchButtonMainSubstream.Margin = new Padding(10, 0, 0, 0);
            this.switchButtonMainSubstream.MinimumSize = new Size(92, 1);
            this.switchButtonMainSubstream.Name = "switchButtonMainSubstream";
            this.switchButtonMainSubstream.Size = new Size(166, 22);
            this.switchButtonMainSubstream.State = SwitchButton.ButtonState.Off;
            this.switchButtonMainSubstream.StateOffText = "Main";
            this.switchButtonMainSubstream.StateOnText = "Sub";
            this.switchButtonMainSubstream.TabIndex = 69;
            // 
            // switchButtonBandwidthHighLow
            // 
            this.switchButtonBandwidthHighLow.BackColor = Color.FromArgb(30, 30, 30);
            this.switchButtonBandwidthHighLow.ColorDisabled = Color.FromArgb(30, 30, 30);
            this.switchButtonBandwidthHighLow.ColorOff = Color.FromArgb(50, 50, 50);
            this.switchButtonBandwidthHighLow.ColorOn = Color.White;
            this.switchButtonBandwidthHighLow.Location = new Point(349, 0);
            this.switchButtonBandwidthHighLow.Margin = new Padding(10, 0, 0, 0);
            this.switchButtonBandwidthHighLow.MinimumSize = new Size(92, 1);
            this.switchButtonBandwidthHighLow.Name = "switchButtonBandwidthHighLow";
            this.switchButtonBandwidthHighLow.Size = new Size(165, 22);
            this.switchButtonBandwidthHighLow.State = SwitchButton.ButtonState.Off;
            this.switchButtonBandwidthHighLow.StateOffText = "High";
            this.switchButtonBandwidthHighLow.StateOnText = "Low";
            this.switchButtonBandwidthHighLow.TabIndex = 70;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = Color.FromArgb(30, 30, 30);
            this.panelBottom.BorderStyle = BorderStyle.FixedSingle;
            this.panelBottom.Controls.Add(this.labelBookmarkInfo);
            this.panelBottom.Controls.Add(this.labelCursorTime);
            this.panelBottom.Controls.Add(this.panelBottomButtons);
            this.panelBottom.Controls.Add(this.panelLegends);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Location = new Point(0, 88);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(1232, 32);
            this.panelBottom.TabIndex = 65;
            // 
            // labelCursorTime
            // 
            this.labelCursorTime.AutoSize = true;
            this.labelCursorTime.BackColor = Color.FromArgb(192, 255, 255);
            this.labelCursorTime.BorderStyle = BorderStyle.FixedSingle;
            this.labelCursorTime.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelCursorTime.ForeColor = Color.Black;
            this.labelCursorTime.Location = new Point(713, 1);
            this.labelCursorTime.Name = "labelCursorTime";
            this.labelCursorTime.Size = new Size(159, 22);
            this.labelCursorTime.TabIndex = 13;
            this.labelCursorTime.Text = "2010-03-12 13:53:22";
            this.labelCursorTime.TextAlign = ContentAlignment.MiddleCenter;
            this.labelCursorTime.Visible = false;
            // 
            // panelBottomButtons
            // 
            this.panelBottomButtons.BackColor = Color.Transparent;
            this.panelBottomButtons.Controls.Add(this.bitmapButtonBookmarkNext);
            this.panelBottomButtons.Controls.Add(this.bitmapButtonBookmarkPrevious);
            this.panelBottomButtons.Controls.Add(this.bitmapBookmarkShowHide);
            this.panelBottomButtons.Controls.Add(this.buttonGoto);
            this.panelBottomButtons.Controls.Add(this.buttonCenter);
            this.panelBottomButtons.Controls.Add(this.buttonZoomOut);
            this.panelBottomButtons.Controls.Add(this.buttonZoomIn);
            this.panelBottomButtons.Dock = DockStyle.Right;
            this.panelBottomButtons.Location = new Point(1008, 0);
            this.panelBottomButtons.Name = "panelBottomButtons";
            this.panelBottomButtons.Size = new Size(222, 30);
            this.panelBottomButtons.TabIndex = 21;
            // 
            // panelLegends
            // 
            this.panelLegends.BackColor = Color.Transparent;
            this.panelLegends.Controls.Add(this.pictureBoxLogicalEvent);
            this.panelLegends.Controls.Add(this.labelLegendLogicalEventFiltering);
            this.panelLegends.Controls.Add(this.textLabelLegendAccessPanel);
            this.panelLegends.Controls.Add(this.pictureBoxAccessPanel);
            this.panelLegends.Controls.Add(this.labelLegendVideoLoss);
            this.panelLegends.Controls.Add(this.pictureBoxVideoLoss);
            this.panelLegends.Controls.Add(this.labelLegendOther);
            this.panelLegends.Controls.Add(this.pictureBoxOther);
            this.panelLegends.Controls.Add(this.labelLegendText);
            this.panelLegends.Controls.Add(this.pictureBoxText);
            this.panelLegends.Controls.Add(this.labelLegendVca);
            this.panelLegends.Controls.Add(this.pictureBoxVca);
            this.panelLegends.Controls.Add(this.pictureBoxConstant);
            this.panelLegends.Controls.Add(this.labelLegendMotion);
            this.panelLegends.Controls.Add(this.pictureBox2);
            this.panelLegends.Controls.Add(this.labelLegendRecording);
            this.panelLegends.Controls.Add(this.pictureBox3);
            this.panelLegends.Controls.Add(this.labelLegendAlarm);
            this.panelLegends.Location = new Point(1, 0);
            this.panelLegends.Name = "panelLegends";
            this.panelLegends.Size = new Size(706, 28);
            this.panelLegends.TabIndex = 22;
            // 
            // pictureBoxLogicalEvent
            // 
            this.pictureBoxLogicalEvent.BackColor = Color.Transparent;
            this.pictureBoxLogicalEvent.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxLogicalEvent.Image = Properties.Resources.AlarmViewer_RedGrayBox;
            this.pictureBoxLogicalEvent.Location = new Point(594, 8);
            this.pictureBoxLogicalEvent.Name = "pictureBoxLogicalEvent";
            this.pictureBoxLogicalEvent.Size = new Size(10, 10);
            this.pictureBoxLogicalEvent.TabIndex = 30;
            this.pictureBoxLogicalEvent.TabStop = false;
            // 
            // labelLegendLogicalEventFiltering
            // 
            this.labelLegendLogicalEventFiltering.AutoEllipsis = true;
            this.labelLegendLogicalEventFiltering.BackColor = Color.Transparent;
            this.labelLegendLogicalEventFiltering.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelLegendLogicalEventFiltering.ForeColor = Color.White;
            this.labelLegendLogicalEventFiltering.Location = new Point(607, 7);
            this.labelLegendLogicalEventFiltering.Margin = new Padding(0);
            this.labelLegendLogicalEventFiltering.Name = "labelLegendLogicalEventFiltering";
            this.labelLegendLogicalEventFiltering.Size = new Size(99, 12);
            this.labelLegendLogicalEventFiltering.TabIndex = 29;
            this.labelLegendLogicalEventFiltering.Text = "Logical Event Filtering";
            // 
            // textLabelLegendAccessPanel
            // 
            this.textLabelLegendAccessPanel.AutoEllipsis = true;
            this.textLabelLegendAccessPanel.BackColor = Color.Transparent;
            this.textLabelLegendAccessPanel.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textLabelLegendAccessPanel.ForeColor = Color.White;
            this.textLabelLegendAccessPanel.Location = new Point(513, 8);
            this.textLabelLegendAccessPanel.Margin = new Padding(0);
            this.textLabelLegendAccessPanel.Name = "textLabelLegendAccessPanel";
            this.textLabelLegendAccessPanel.Size = new Size(78, 12);
            this.textLabelLegendAccessPanel.TabIndex = 28;
            this.textLabelLegendAccessPanel.Text = "Access Panel";
            // 
            // pictureBoxAccessPanel
            // 
            this.pictureBoxAccessPanel.BackColor = Color.Orange;
            this.pictureBoxAccessPanel.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxAccessPanel.Location = new Point(501, 9);
            this.pictureBoxAccessPanel.Name = "pictureBoxAccessPanel";
            this.pictureBoxAccessPanel.Size = new Size(10, 10);
            this.pictureBoxAccessPanel.TabIndex = 27;
            this.pictureBoxAccessPanel.TabStop = false;
            // 
            // labelLegendVideoLoss
            // 
            this.labelLegendVideoLoss.AutoEllipsis = true;
            this.labelLegendVideoLoss.BackColor = Color.Transparent;
            this.labelLegendVideoLoss.Font = new Font("Microsoft Sans Serif", 6.75F);
            this.labelLegendVideoLoss.ForeColor = Color.White;
            this.labelLegendVideoLoss.Location = new Point(365, 8);
            this.labelLegendVideoLoss.Name = "labelLegendVideoLoss";
            this.labelLegendVideoLoss.Size = new Size(63, 12);
            this.labelLegendVideoLoss.TabIndex = 26;
            this.labelLegendVideoLoss.Text = "Video Loss";
            // 
            // pictureBoxVideoLoss
            // 
            this.pictureBoxVideoLoss.BackColor = Color.Blue;
            this.pictureBoxVideoLoss.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxVideoLoss.Location = new Point(353, 9);
            this.pictureBoxVideoLoss.Name = "pictureBoxVideoLoss";
            this.pictureBoxVideoLoss.Size = new Size(10, 10);
            this.pictureBoxVideoLoss.TabIndex = 25;
            this.pictureBoxVideoLoss.TabStop = false;
            // 
            // labelLegendOther
            // 
            this.labelLegendOther.AutoEllipsis = true;
            this.labelLegendOther.BackColor = Color.Transparent;
            this.labelLegendOther.Font = new Font("Microsoft Sans Serif", 6.75F);
            this.labelLegendOther.ForeColor = Color.White;
            this.labelLegendOther.Location = new Point(447, 8);
            this.labelLegendOther.Name = "labelLegendOther";
            this.labelLegendOther.Size = new Size(40, 12);
            this.labelLegendOther.TabIndex = 24;
            this.labelLegendOther.Text = "Other";
            // 
            // pictureBoxOther
            // 
            this.pictureBoxOther.BackColor = Color.Gray;
            this.pictureBoxOther.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxOther.Location = new Point(436, 9);
            this.pictureBoxOther.Name = "pictureBoxOther";
            this.pictureBoxOther.Size = new Size(10, 10);
            this.pictureBoxOther.TabIndex = 23;
            this.pictureBoxOther.TabStop = false;
            // 
            // labelLegendText
            // 
            this.labelLegendText.AutoEllipsis = true;
            this.labelLegendText.BackColor = Color.Transparent;
            this.labelLegendText.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelLegendText.ForeColor = Color.White;
            this.labelLegendText.Location = new Point(252, 8);
            this.labelLegendText.Margin = new Padding(0);
            this.labelLegendText.Name = "labelLegendText";
            this.labelLegendText.Size = new Size(47, 12);
            this.labelLegendText.TabIndex = 22;
            this.labelLegendText.Text = "Text";
            // 
            // pictureBoxText
            // 
            this.pictureBoxText.BackColor = Color.Turquoise;
            this.pictureBoxText.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxText.Location = new Point(240, 9);
            this.pictureBoxText.Name = "pictureBoxText";
            this.pictureBoxText.Size = new Size(10, 10);
            this.pictureBoxText.TabIndex = 21;
            this.pictureBoxText.TabStop = false;
            // 
            // labelLegendVca
            // 
            this.labelLegendVca.AutoEllipsis = true;
            this.labelLegendVca.BackColor = Color.Transparent;
            this.labelLegendVca.Font = new Font("Microsoft Sans Serif", 6.75F);
            this.labelLegendVca.ForeColor = Color.White;
            this.labelLegendVca.Location = new Point(315, 8);
            this.labelLegendVca.Name = "labelLegendVca";
            this.labelLegendVca.Size = new Size(33, 12);
            this.labelLegendVca.TabIndex = 20;
            this.labelLegendVca.Text = "VCA";
            // 
            // pictureBoxVca
            // 
            this.pictureBoxVca.BackColor = Color.MediumOrchid;
            this.pictureBoxVca.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxVca.Location = new Point(303, 9);
            this.pictureBoxVca.Name = "pictureBoxVca";
            this.pictureBoxVca.Size = new Size(10, 10);
            this.pictureBoxVca.TabIndex = 19;
            this.pictureBoxVca.TabStop = false;
            // 
            // pictureBoxConstant
            // 
            this.pictureBoxConstant.BackColor = Color.Lime;
            this.pictureBoxConstant.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxConstant.Location = new Point(2, 9);
            this.pictureBoxConstant.Name = "pictureBoxConstant";
            this.pictureBoxConstant.Size = new Size(10, 10);
            this.pictureBoxConstant.TabIndex = 13;
            this.pictureBoxConstant.TabStop = false;
            // 
            // labelLegendMotion
            // 
            this.labelLegendMotion.AutoEllipsis = true;
            this.labelLegendMotion.BackColor = Color.Transparent;
            this.labelLegendMotion.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelLegendMotion.ForeColor = Color.White;
            this.labelLegendMotion.Location = new Point(169, 8);
            this.labelLegendMotion.Margin = new Padding(0);
            this.labelLegendMotion.Name = "labelLegendMotion";
            this.labelLegendMotion.Size = new Size(65, 12);
            this.labelLegendMotion.TabIndex = 18;
            this.labelLegendMotion.Text = "Motion";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = Color.Red;
            this.pictureBox2.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox2.Location = new Point(89, 9);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(10, 10);
            this.pictureBox2.TabIndex = 14;
            this.pictureBox2.TabStop = false;
            // 
            // labelLegendRecording
            // 
            this.labelLegendRecording.AutoEllipsis = true;
            this.labelLegendRecording.BackColor = Color.Transparent;
            this.labelLegendRecording.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelLegendRecording.ForeColor = Color.White;
            this.labelLegendRecording.Location = new Point(14, 8);
            this.labelLegendRecording.Name = "labelLegendRecording";
            this.labelLegendRecording.Size = new Size(70, 12);
            this.labelLegendRecording.TabIndex = 16;
            this.labelLegendRecording.Text = "Recording";
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = Color.Yellow;
            this.pictureBox3.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox3.Location = new Point(157, 9);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(10, 10);
            this.pictureBox3.TabIndex = 15;
            this.pictureBox3.TabStop = false;
            // 
            // labelLegendAlarm
            // 
            this.labelLegendAlarm.AutoEllipsis = true;
            this.labelLegendAlarm.BackColor = Color.Transparent;
            this.labelLegendAlarm.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelLegendAlarm.ForeColor = Color.White;
            this.labelLegendAlarm.Location = new Point(101, 8);
            this.labelLegendAlarm.Name = "labelLegendAlarm";
            this.labelLegendAlarm.Size = new Size(50, 12);
            this.labelLegendAlarm.TabIndex = 17;
            this.labelLegendAlarm.Text = "Alarm";
            // 
            // contextMenuStripBookMark
            // 
            this.contextMenuStripBookMark.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuItemBookmarkEdit,
            this.toolStripMenuItemBookmarkDelete,
            this.toolStripMenuItemBookmarkPlay});
            this.contextMenuStripBookMark.Name = "contextMenuStripBookMark";
            this.contextMenuStripBookMark.Size = new Size(108, 70);
            // 
            // toolStripMenuItemBookmarkEdit
            // 
            this.toolStripMenuItemBookmarkEdit.Name = "toolStripMenuItemBookmarkEdit";
            this.toolStripMenuItemBookmarkEdit.Size = new Size(107, 22);
            this.toolStripMenuItemBookmarkEdit.Text = "Edit";
            this.toolStripMenuItemBookmarkEdit.Click += new EventHandler(this.toolStripMenuItemBookmarkEdit_Click);
            // 
            // toolStripMenuItemBookmarkDelete
            // 
            this.toolStripMenuItemBookmarkDelete.Name = "toolStripMenuItemBookmarkDelete";
            this.toolStripMenuItemBookmarkDelete.Size = new Size(107, 22);
            this.toolStripMenuItemBookmarkDelete.Text = "Delete";
            this.toolStripMenuItemBookmarkDelete.Click += new EventHandler(this.toolStripMenuItemBookmarkDelete_Click);
            // 
            // toolStripMenuItemBookmarkPlay
            // 
            this.toolStripMenuItemBookmarkPlay.Name = "toolStripMenuItemBookmarkPlay";
            this.toolStripMenuItemBookmarkPlay.Size = new Size(107, 22);
            this.toolStripMenuItemBookmarkPlay.Text = "Play";
            this.toolStripMenuItemBookmarkPlay.Click += new EventHandler(this.toolStripMenuItemBookmarkPlay_Click);
            // 
            // TimelineControls
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.DoubleBuffered = true;
            this.Margin = new Padding(0);
            this.Name = "TimelineControls";
            this.Size = new Size(1232, 120);
            this.panelMiddle.ResumeLayout(false);
            this.contextMenuStripBookmarkAdd.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelPlaybackButtons.ResumeLayout(false);
            this.panelControllerButtons.ResumeLayout(false);
            this.flowLayoutPanelStreamSwitching.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelBottomButtons.ResumeLayout(false);
            this.panelLegends.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBoxLogicalEvent)).EndInit();
            ((ISupportInitialize)(this.pictureBoxAccessPanel)).EndInit();
            ((ISupportInitialize)(this.pictureBoxVideoLoss)).EndInit();
            ((ISupportInitialize)(this.pictureBoxOther)).EndInit();
            ((ISupportInitialize)(this.pictureBoxText)).EndInit();
            ((ISupportInitialize)(this.pictureBoxVca)).EndInit();
            ((ISupportInitialize)(this.pictureBoxConstant)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBox3)).EndInit();
            this.contextMenuStripBookMark.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Owns the components built with it, so it is disposed in Dispose along with them.
        /// </summary>
        private IContainer components;
        private ImageList imageListScrollButtons;
        private ToolTip toolTip;
        public Label selectedLabel;
        /// <summary>
        /// Public and also reached through Builder.ControllerPanel.timeLineControls by the bookmark
        /// handlers.
        /// </summary>
        public TimelineTrackBar trackbarTimeline;
        public Panel panelMiddle;
        public Panel panelTop;
        public BitmapButton buttonExportVideo;
        public BitmapButton buttonExportSnapshot;
        public BitmapButton buttonGoto;
        /// <summary>
        /// Shared by ShowTimeLabel and the mouse handlers, which each set its text, position and
        /// visibility.
        /// </summary>
        public Label labelCursorTime;
        /// <summary>
        /// Given a 250 ms interval by the designer; no Tick handler is attached to it in this
        /// class.
        /// </summary>
        public Timer timerTimeline;
        public BitmapButton buttonZoomOut;
        public BitmapButton buttonPtz;
        public BitmapButton buttonCenter;
        public BitmapButton buttonZoomIn;
        public BitmapButton buttonTalk;
        private ImageList imageListFramePrevious;
        private ImageList imageListRewind;
        private ImageList imageListPause;
        private ImageList imageListPlay;
        private ImageList imageListFastForward;
        private ImageList imageListFrameNext;
        /// <summary>
        /// Holds five images; the extra one at position 4 is the "On" image.
        /// </summary>
        private ImageList imageListRecord;
        private FlowLayoutPanel flowLayoutPanelStreamSwitching;
        public Panel panelBottom;
        private Panel panelBottomButtons;
        public SwitchButton switchButtonLivePlayback;
        public SwitchButton switchButtonMainSubstream;
        public SwitchButton switchButtonBandwidthHighLow;
        public Panel panelLegends;
        private Label labelLegendVca;
        private PictureBox pictureBoxVca;
        private PictureBox pictureBoxConstant;
        private Label labelLegendMotion;
        private PictureBox pictureBox2;
        private Label labelLegendRecording;
        private PictureBox pictureBox3;
        private Label labelLegendAlarm;
        private Panel panelPlaybackButtons;
        public PlaybackButton buttonRecording;
        public PlaybackButton buttonFramePrevious;
        public PlaybackButton buttonRewind;
        public PlaybackButton buttonFrameNext;
        public PlaybackButton buttonPause;
        public PlaybackButton buttonFastForward;
        public PlaybackButton buttonPlay;
        private Label labelLegendText;
        private PictureBox pictureBoxText;
        private Label labelLegendOther;
        private PictureBox pictureBoxOther;
        private Label labelLegendVideoLoss;
        private PictureBox pictureBoxVideoLoss;
        private PictureBox pictureBoxAccessPanel;
        private Label textLabelLegendAccessPanel;
        /// <summary>
        /// The trackbar's design-time context menu; it offers Add and is assigned again whenever
        /// the pointer is away from a bookmark and bookmarks are enabled.
        /// </summary>
        private ContextMenuStrip contextMenuStripBookmarkAdd;
        private ToolStripMenuItem toolStripMenuItemBookmarkAdd;
        /// <summary>
        /// Edit, Delete and Play; assigned to the trackbar while the pointer is over a bookmark and
        /// bookmarks are enabled.
        /// </summary>
        public ContextMenuStrip contextMenuStripBookMark;
        private ToolStripMenuItem toolStripMenuItemBookmarkEdit;
        private ToolStripMenuItem toolStripMenuItemBookmarkDelete;
        public BitmapButton buttonBookmarkAdd;
        private ToolStripMenuItem toolStripMenuItemBookmarkPlay;
        /// <summary>
        /// Shown instead of labelCursorTime while the pointer is over a bookmark, with its title,
        /// time and notes.
        /// </summary>
        public Label labelBookmarkInfo;
        public BitmapButton bitmapBookmarkShowHide;
        public FlowLayoutPanel panelControllerButtons;
        public BitmapButton bitmapButtonBookmarkNext;
        public BitmapButton bitmapButtonBookmarkPrevious;
        private PictureBox pictureBoxLogicalEvent;
        private Label labelLegendLogicalEventFiltering;
    }
}
