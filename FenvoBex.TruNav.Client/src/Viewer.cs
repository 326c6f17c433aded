/*
 * Hosts one tab's tiles in a TableLayoutPanel whose grid comes from the Shapes table. LayoutTiles
 * reads the shape for LayoutMode, grows or shrinks the Tiles list to the number of cells, deals
 * the current contents back out in order and keeps any surplus in _overflow; PlaceTiles then puts
 * each tile in its cell. Tool bar buttons, the layout drop-down, tile drops and context menu items
 * only raise events, apart from changing the layout and the lock state. TileMaximize and
 * TileRestore rearrange the panel while the Tiles list and contents stay the same.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// One viewer tab: a tool bar (layout, select all, lock, full screen, close all) above a grid
    /// of tiles laid out by LayoutMode. Drops from the navigator and the tile menus are passed on
    /// as events; CoordinatorViewer does the work.
    /// </summary>
    public class Viewer : UserControl
    {
        public delegate void ViewerHandler(Viewer viewer);
        public delegate void TileHandler(Tile tile, bool isChecked);
        public delegate void CameraHandler(Tile tile, Camera camera);
        public delegate void DeviceHandler(Tile tile, Device device);
        public delegate void VideoPlayerHandler(Tile destinationTile, VideoPlayer player);
        public delegate void MapControlHandler(Tile destinationTile, MapControl map);
        public delegate void WebsiteControlHandler(Tile destinationTile, WebsiteControl website);
        public delegate void MapHandler(Tile destinationTile, Map map);
        public delegate void WebsiteHandler(Tile destinationTile, Website website);
        public delegate void LogicalViewHandler(Tile tile, LogicalView view);
        public delegate void AccessControlDoorHandler(Tile tile, AccessControlDoor door);
        public delegate void PosModeHandler(Tile tile, PosMode posMode);

        public event ViewerHandler FullScreenClicked;
        public event ViewerHandler CloseAll;
        public event ViewerHandler SelectAllPlayers;
        public event ViewerHandler CustomViewClicked;
        public event ViewerHandler CustomViewDelete;
        public event ViewerHandler CustomViewRename;
        public event ViewerHandler CustomViewSave;
        public event ViewerHandler CustomViewMakePublic;
        public event ViewerHandler CameraSequencePause;
        public event ViewerHandler CameraSequenceResume;
        public event TileHandler ZoomToFit;
        public event TileHandler MapClose;
        public event TileHandler MapUpdateAlarmOutputsStatus;
        public event TileHandler CaptureSnapshot;
        public event TileHandler VideoPlayerClose;
        public event TileHandler ShowMotionRules;
        public event TileHandler ShowVcaRules;
        public event TileHandler ShowThermalOsd;
        public event TileHandler StartLocalRecording;
        public event TileHandler SwitchStream;
        public event TileHandler InstantReplay;
        public event TileHandler AddToEventMonitor;
        public event TileHandler SearchCamera;
        public event TileHandler OpenVideoViewPtz;
        public event TileHandler OpenVideoViewPanoramic180;
        public event TileHandler OpenVideoViewPanoramic360;
        public event TileHandler TriggerAlarmOutput;
        public event TileHandler ObjectCountingReset;
        public event TileHandler ObjectCountingOverylayChange;
        public event TileHandler ObjectCountingStatistics;
        public event PosModeHandler PosTextChange;
        public event DeviceHandler DeviceDropped;
        public event CameraHandler CameraDropped;
        public event VideoPlayerHandler VideoPlayerDropped;
        public event MapControlHandler MapControlDropped;
        public event WebsiteControlHandler WebsiteControlDropped;
        public event MapHandler MapDropped;
        public event WebsiteHandler WebsiteDropped;
        public event LogicalViewHandler LogicalViewDropped;
        public event AccessControlDoorHandler AccessControlDoorDropped;

        public TableLayoutPanel tableLayoutPanel;
        public LayoutSelector layoutSelector;
        public BitmapButton buttonSelectAll;
        public BitmapButton buttonLock;
        public BitmapButton buttonFullScreen;
        public BitmapButton buttonCloseAll;
        public ContextMenuStrip contextMenuVideoPlayer;
        public ContextMenuStrip contextMenuStripMap;
        private Panel panelTop;
        /// <summary>
        /// The tile shown alone over the whole grid, or null while the normal layout is shown;
        /// LayoutTiles clears it.
        /// </summary>
        private Tile _maximizedTile;
        /// <summary>
        /// Contents beyond the layout's cells. They are detached from every tile but still returned
        /// by Contents, so they come back when a larger layout is chosen.
        /// </summary>
        private readonly List<Control> _overflow = new List<Control>();
        private LayoutMode _layoutMode = LayoutMode.TwoByTwo;
        private bool _isLayoutLocked;
        private AspectRatio _preserveVideoAspectRatio;

        public Viewer()
        {
            // Tiles must exist before LayoutTiles runs at the end of the constructor, since
            // LayoutTiles fills this list.
            Tiles = new List<Tile>();
            FormLayoutDropDown = new FormLayoutDropDown();

            panelTop = new Panel { Dock = DockStyle.Top, Height = 28 };
            layoutSelector = new LayoutSelector { Dock = DockStyle.Left };
            buttonCloseAll = ToolButton("X");
            buttonFullScreen = ToolButton("[]");
            buttonLock = ToolButton("L");
            buttonSelectAll = ToolButton("*");
            tableLayoutPanel = new TableLayoutPanel { Dock = DockStyle.Fill, BackColor = Color.FromArgb(20, 20, 20) };
            // The Fill panel is added before the top panel so that the top strip docks first and
            // the grid takes the remaining space.
            Controls.Add(tableLayoutPanel);
            Controls.Add(panelTop);
            panelTop.Controls.Add(layoutSelector);

            layoutSelector.buttonLayoutImage.Click += (s, e) => ShowLayoutDropDown();
            buttonCloseAll.Click += (s, e) => { if (CloseAll != null) CloseAll(this); };
            buttonFullScreen.Click += (s, e) => { if (FullScreenClicked != null) FullScreenClicked(this); };
            buttonSelectAll.Click += (s, e) => { if (SelectAllPlayers != null) SelectAllPlayers(this); };
            buttonLock.Click += (s, e) => IsLayoutLocked = !IsLayoutLocked;

            // Choosing a layout in the drop-down sets LayoutMode, which rebuilds the grid at once.
            FormLayoutDropDown.LayoutChanged += layout => LayoutMode = layout;
            FormLayoutDropDown.CustomViewClicked += () => Fire(CustomViewClicked);
            FormLayoutDropDown.CustomViewDelete += () => Fire(CustomViewDelete);
            FormLayoutDropDown.CustomViewRename += () => Fire(CustomViewRename);
            FormLayoutDropDown.CustomViewSave += () => Fire(CustomViewSave);
            FormLayoutDropDown.CustomViewMakePublic += () => Fire(CustomViewMakePublic);

            contextMenuVideoPlayer = new ContextMenuStrip();
            contextMenuStripMap = new ContextMenuStrip();
            contextMenuStripMap.Items.Add(MenuItem(CoordinatorText.GetText(TextId.CoordinatorViewer_ContextMenuZoomToFit), () => ZoomToFit, false));
            contextMenuStripMap.Items.Add(MenuItem(CoordinatorText.GetText(TextId.CoordinatorViewer_ContextMenuUpdateAlarmOutputsStatus), () => MapUpdateAlarmOutputsStatus, false));
            contextMenuStripMap.Items.Add(MenuItem(CoordinatorText.GetText(TextId.closeCameraMenuItem), () => MapClose, false));

            // Builds the grid for the initial TwoByTwo layout, so the viewer starts with empty
            // tiles.
            LayoutTiles();
        }

        private BitmapButton ToolButton(string text)
        {
            // Buttons dock to the right of the top strip, and the layout selector docks on the
            // left.
            BitmapButton button = new BitmapButton { Dock = DockStyle.Right, Width = 28, Text = text };
            panelTop.Controls.Add(button);
            return button;
        }

        private void Fire(ViewerHandler handler)
        {
            if (handler != null) handler(this);
        }

        private ToolStripMenuItem MenuItem(string text, Func<TileHandler> handler, bool isChecked)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text) { Checked = isChecked };
            item.Click += (s, e) =>
            {
                // The event is read at click time rather than when the item was built, so handlers
                // subscribed after the menus were created are still called.
                TileHandler h = handler();
                // The target tile is the Tag of the menu strip: either the item's own owner or,
                // for an item in a submenu, the owner of its parent item. Whoever opens the menu
                // must set that Tag to a Tile, or the click does nothing.
                Tile tile = (item.Owner as ContextMenuStrip ?? item.OwnerItem?.Owner as ContextMenuStrip)?.Tag as Tile;
                // Checked is the state given when the item was built; clicking does not toggle it,
                // because CheckOnClick keeps its default of false.
                if (h != null && tile != null) h(tile, item.Checked);
            };
            return item;
        }

        private void ShowLayoutDropDown()
        {
            FormLayoutDropDown.StartPosition = FormStartPosition.Manual;
            // The drop-down is a separate form, so its location is given in screen coordinates,
            // just below the selector.
            FormLayoutDropDown.Location = layoutSelector.PointToScreen(new Point(0, layoutSelector.Height));
            FormLayoutDropDown.Show(FindForm());
        }

        #region Properties

        public List<Tile> Tiles { get; private set; }
        /// <summary>
        /// The players, maps and websites are read from the tiles (and from contents that no
        /// longer fit the layout), so each list is a fresh copy: the tiles' contents decide.
        /// </summary>
        public List<VideoPlayer> VideoPlayers
        {
            // Contents in _overflow are included, so a player hidden by a smaller layout is still
            // listed.
            get { return Contents().OfType<VideoPlayer>().ToList(); }
        }

        public List<MapControl> Maps
        {
            get { return Contents().OfType<MapControl>().ToList(); }
        }

        public List<WebsiteControl> Websites
        {
            get { return Contents().OfType<WebsiteControl>().ToList(); }
        }

        private IEnumerable<Control> Contents()
        {
            // Tiles come first, in reading order, and then the overflow; LayoutTiles deals
            // contents back out in this same order.
            foreach (Tile tile in Tiles)
                if (tile.Content != null) yield return tile.Content;
            foreach (Control content in _overflow)
                yield return content;
        }
        public FormLayoutDropDown FormLayoutDropDown { get; private set; }
        public TabButton TabButton { get; set; }
        public string ViewerTitle { get; set; }
        public bool IsEventMonitor { get; set; }
        public bool IsSlideShowViewer { get; set; }
        public bool IsFullScreen { get; set; }
        public bool SelectAll { get; set; }
        public AspectRatio PreserveVideoAspectRatio
        {
            get { return _preserveVideoAspectRatio; }
            set
            {
                _preserveVideoAspectRatio = value;
                // Only the tiles that exist now are changed; CreateTile applies the stored value
                // to tiles added later.
                foreach (Tile tile in Tiles)
                    tile.PreserveAspectRatio = value;
            }
        }
        public LayoutMode LastLayout { get; set; }
        public System.Windows.Forms.Timer SequenceTimer { get; set; }
        public List<Video> VideoSequenceList { get; set; }
        public int CurrentSequenceIndex { get; set; }

        /// <summary>
        /// A viewer is detached while it is shown in its own window instead of the tab page.
        /// </summary>
        public bool IsDetached
        {
            // True only when the containing form is a FormDetachedTab; a viewer not yet on any
            // form gives false.
            get { return FindForm() is FormDetachedTab; }
        }

        public bool IsLayoutLocked
        {
            get { return _isLayoutLocked; }
            set
            {
                _isLayoutLocked = value;
                // Only the flag and the button colour change here.
                buttonLock.BackColor = value ? SystemColors.Highlight : SystemColors.Control;
            }
        }

        public bool ShowGridLines
        {
            set { tableLayoutPanel.CellBorderStyle = value ? TableLayoutPanelCellBorderStyle.Single : TableLayoutPanelCellBorderStyle.None; }
        }

        public bool IsSingleTileMaximized
        {
            get { return _maximizedTile != null; }
        }

        public int OccupiedTilesCount
        {
            get
            {
                int count = 0;
                foreach (Tile tile in Tiles)
                    if (tile.IsOccupied) count++;
                return count;
            }
        }

        public LayoutMode LayoutMode
        {
            get { return _layoutMode; }
            set
            {
                _layoutMode = value;
                LayoutTiles();
            }
        }

        #endregion

        public void LayoutModeSet(LayoutMode layout)
        {
            LayoutMode = layout;
        }

        /// <summary>
        /// Grid of each layout, in the order of LayoutMode's values: columns, rows, then the larger
        /// tiles as column, row, column span, row span. Every other cell holds a tile of its own.
        /// </summary>
        private static readonly int[][] Shapes =
        {
            new[] { 1, 1 }, new[] { 2, 2 }, new[] { 3, 3 }, new[] { 4, 4 }, new[] { 5, 5 },
            new[] { 4, 4, 0, 0, 3, 3 },                 // 8 tiles
            new[] { 2, 1 }, new[] { 1, 2 },
            new[] { 2, 2, 0, 0, 1, 2 },                 // 3 tiles, one high
            new[] { 2, 2, 0, 0, 2, 1 },                 // 3 tiles, one wide
            new[] { 3, 3, 0, 0, 3, 2 },                 // 4 tiles
            new[] { 5, 4, 0, 0, 3, 3 },                 // 12 tiles
            new[] { 4, 4, 0, 0, 2, 1, 2, 0, 2, 1 },     // 14 tiles
            new[] { 5, 5, 0, 0, 3, 2 },                 // 20 tiles
            new[] { 6, 6, 1, 1, 4, 4 },                 // 21 tiles
            new[] { 4, 2, 0, 0, 4, 1 },                 // 5 tiles, one wide
            new[] { 2, 4, 0, 0, 1, 4 },                 // 5 tiles, one high
            new[] { 4, 4, 0, 0, 4, 2 },                 // 9 tiles, one wide
            new[] { 4, 4, 0, 0, 2, 4 },                 // 9 tiles, one high
            new[] { 4, 4, 0, 0, 2, 2 },                 // 13 tiles
            new[] { 4, 4, 1, 1, 2, 2 },                 // 13 tiles, the larger in the middle
        };

        /// <summary>
        /// The cells of the layout's tiles (column, row, column span, row span), in reading order.
        /// </summary>
        private Rectangle[] Cells()
        {
            int index = (int)_layoutMode;
            // A layout value outside the table falls back to entry 1, the two-by-two grid.
            int[] shape = Shapes[index >= 0 && index < Shapes.Length ? index : 1];
            var cells = new List<Rectangle>();
            for (int row = 0; row < shape[1]; row++)
                for (int column = 0; column < shape[0]; column++)
                {
                    Rectangle cell = new Rectangle(column, row, 1, 1);
                    // Each larger tile takes four numbers after the column and row counts, so i
                    // steps by 4. A cell covered by a larger tile takes that tile's rectangle.
                    for (int i = 2; i < shape.Length; i += 4)
                        if (new Rectangle(shape[i], shape[i + 1], shape[i + 2], shape[i + 3]).Contains(column, row))
                            cell = new Rectangle(shape[i], shape[i + 1], shape[i + 2], shape[i + 3]);
                    // A spanned rectangle is added only at its top-left cell. Example for {2, 2,
                    // 0, 0, 1, 2}: (0,0) gives the tall tile, (1,0) and (1,1) give single cells,
                    // and (0,1) is skipped as part of the tall tile, which leaves three cells.
                    if (cell.X == column && cell.Y == row)
                        cells.Add(cell);
                }
            return cells.ToArray();
        }

        /// <summary>
        /// Puts the tiles in their cells of the grid.
        /// </summary>
        private void PlaceTiles()
        {
            Rectangle[] cells = Cells();
            // Controls.Clear takes the tiles off the panel without disposing them; they are added
            // back at their new cells.
            tableLayoutPanel.Controls.Clear();
            for (int i = 0; i < cells.Length; i++)
            {
                // This needs Tiles to have at least as many entries as there are cells, which
                // LayoutTiles ensures before it calls here.
                tableLayoutPanel.Controls.Add(Tiles[i], cells[i].X, cells[i].Y);
                tableLayoutPanel.SetColumnSpan(Tiles[i], cells[i].Width);
                tableLayoutPanel.SetRowSpan(Tiles[i], cells[i].Height);
            }
        }

        /// <summary>
        /// Rebuilds the grid for the layout. The contents keep their order; contents that no longer
        /// fit stay in the lists but are not shown.
        /// </summary>
        private void LayoutTiles()
        {
            int index = (int)_layoutMode;
            int[] shape = Shapes[index >= 0 && index < Shapes.Length ? index : 1];
            int count = Cells().Length;
            int columns = shape[0];
            int rows = shape[1];

            // The contents are collected before any tile changes, so those of removed tiles and of
            // the overflow are kept. Empty tiles are skipped, which packs the contents: with
            // players in the first and fourth of four tiles, they end up in the first and second.
            List<Control> contents = Contents().ToList();

            // A new layout always shows every tile, so any maximized state ends.
            _maximizedTile = null;
            // Suspending layout keeps the panel from rearranging itself after each style and child
            // change.
            tableLayoutPanel.SuspendLayout();
            tableLayoutPanel.ColumnStyles.Clear();
            tableLayoutPanel.RowStyles.Clear();
            tableLayoutPanel.ColumnCount = columns;
            tableLayoutPanel.RowCount = rows;
            // Equal percentages give every column and row the same share of the panel.
            for (int c = 0; c < columns; c++)
                tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / columns));
            for (int r = 0; r < rows; r++)
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / rows));

            while (Tiles.Count < count)
                Tiles.Add(CreateTile());
            while (Tiles.Count > count)
            {
                // The content stays alive; only the tile goes.
                Tiles[Tiles.Count - 1].Content = null;
                // The content was detached on the line before because disposing a panel also
                // disposes its child controls.
                Tiles[Tiles.Count - 1].Dispose();
                Tiles.RemoveAt(Tiles.Count - 1);
            }
            // Tiles beyond the number of contents are emptied.
            for (int i = 0; i < count; i++)
                Tiles[i].Content = i < contents.Count ? contents[i] : null;
            PlaceTiles();
            _overflow.Clear();
            for (int i = count; i < contents.Count; i++)
            {
                // Clearing Parent takes the control out of whichever tile held it, so it is no
                // longer shown.
                contents[i].Parent = null;
                _overflow.Add(contents[i]);
            }
            tableLayoutPanel.ResumeLayout();
        }

        private Tile CreateTile()
        {
            // New tiles take the viewer's current aspect ratio setting.
            Tile tile = new Tile(this) { PreserveAspectRatio = _preserveVideoAspectRatio };
            // Every drag over a tile is accepted as a move; the kind of data matters only in
            // TileDrop.
            tile.DragEnter += (s, e) => e.Effect = DragDropEffects.Move;
            tile.DragDrop += (s, e) => TileDrop(tile, e.Data);
            return tile;
        }

        private void TileDrop(Tile tile, IDataObject data)
        {
            object dropped = null;
            // The first format with non-null data is used, in the order that GetFormats returns
            // them.
            foreach (string format in data.GetFormats())
            {
                dropped = data.GetData(format);
                if (dropped != null) break;
            }
            // At most one event is raised: the first branch whose type matches and that has a
            // subscriber. A drop of any other type raises nothing.
            if (dropped is Camera && CameraDropped != null) CameraDropped(tile, (Camera)dropped);
            else if (dropped is Device && DeviceDropped != null) DeviceDropped(tile, (Device)dropped);
            else if (dropped is VideoPlayer && VideoPlayerDropped != null) VideoPlayerDropped(tile, (VideoPlayer)dropped);
            else if (dropped is MapControl && MapControlDropped != null) MapControlDropped(tile, (MapControl)dropped);
            else if (dropped is WebsiteControl && WebsiteControlDropped != null) WebsiteControlDropped(tile, (WebsiteControl)dropped);
            else if (dropped is Map && MapDropped != null) MapDropped(tile, (Map)dropped);
            else if (dropped is Website && WebsiteDropped != null) WebsiteDropped(tile, (Website)dropped);
            else if (dropped is LogicalView && LogicalViewDropped != null) LogicalViewDropped(tile, (LogicalView)dropped);
            else if (dropped is AccessControlDoor && AccessControlDoorDropped != null) AccessControlDoorDropped(tile, (AccessControlDoor)dropped);
        }

        #region Tiles

        public Tile TileGetNextEmpty()
        {
            // The search goes in reading order, so the first empty cell from the top left is
            // chosen; the result is null when every tile is full.
            foreach (Tile tile in Tiles)
                if (!tile.IsOccupied) return tile;
            return null;
        }

        public Tile TileGet(object content)
        {
            // Compared by reference, and only among the tiles in the layout, not the overflow.
            foreach (Tile tile in Tiles)
                if (tile.Content != null && tile.Content == content) return tile;
            return null;
        }

        public Tile TileGet(Camera camera)
        {
            List<Tile> tiles = TilesGet(camera);
            return tiles.Count > 0 ? tiles[0] : null;
        }

        public List<Tile> TilesGet(Camera camera)
        {
            List<Tile> tiles = new List<Tile>();
            // A tile counts when its player's video belongs to the camera, so a camera shown in
            // several tiles gives all of them in reading order.
            foreach (Tile tile in Tiles)
                if (tile.VideoPlayer != null && tile.VideoPlayer.Video != null && tile.VideoPlayer.Video.Camera == camera)
                    tiles.Add(tile);
            return tiles;
        }

        public Tile TileGet(Map map)
        {
            foreach (Tile tile in Tiles)
                if (tile.Map != null && tile.Map.Map == map) return tile;
            return null;
        }

        public Tile TileGet(Website website)
        {
            foreach (Tile tile in Tiles)
                if (tile.Website != null && tile.Website.Website == website) return tile;
            return null;
        }

        /// <summary>
        /// Shows only the given tile, over the whole viewer.
        /// </summary>
        public void TileMaximize(Tile tile)
        {
            tableLayoutPanel.SuspendLayout();
            tableLayoutPanel.Controls.Clear();
            // The tile spans every column and row of the current grid. The other tiles stay in
            // Tiles with their contents but are off the panel.
            tableLayoutPanel.Controls.Add(tile, 0, 0);
            tableLayoutPanel.SetColumnSpan(tile, tableLayoutPanel.ColumnCount);
            tableLayoutPanel.SetRowSpan(tile, tableLayoutPanel.RowCount);
            tableLayoutPanel.ResumeLayout();
            // TileRestore and TileRestoreWhenNoVideo check this to know whether there is anything
            // to undo.
            _maximizedTile = tile;
        }

        public void TileRestore()
        {
            if (_maximizedTile == null)
                return;
            tableLayoutPanel.SuspendLayout();
            // PlaceTiles puts every tile back in its cell of the current layout, including the one
            // that was maximized.
            PlaceTiles();
            tableLayoutPanel.ResumeLayout();
            _maximizedTile = null;
        }

        /// <summary>
        /// Restores the layout when the maximized tile shows no video.
        /// </summary>
        public void TileRestoreWhenNoVideo()
        {
            // A maximized tile that is empty or holds a map or website is restored; one holding a
            // player stays maximized.
            if (_maximizedTile != null && _maximizedTile.VideoPlayer == null)
                TileRestore();
        }

        /// <summary>
        /// Pauses the live videos of a tab that is left and plays them again when it is shown.
        /// </summary>
        public void ViewerVideoStateChange(bool isActive)
        {
            foreach (VideoPlayer player in VideoPlayers)
            {
                Video video = player.Video;
                // Only live videos are paused and shown again; playback videos and players without
                // a video are left alone.
                if (video == null || !video.IsLive)
                    continue;
                if (isActive)
                    Builder.CoordinatorHal.LiveVideoShow(video);
                else
                    Builder.CoordinatorHal.LiveVideoPause(video);
            }
        }

        #endregion

        #region Context menus

        public void InitializeVideoPlayerContextMenu(VideoPlayer player)
        {
            Video video = player.Video;
            // One menu strip is shared by every player and rebuilt each time it is prepared, so
            // its items match the player passed in last.
            contextMenuVideoPlayer.Items.Clear();
            contextMenuVideoPlayer.Items.Add(MenuItem("Snapshot", () => CaptureSnapshot, false));
            // The checked marks show the video's current state: playback, sub stream, and local
            // recording.
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.CoordinatorViewer_ContextMenuInstantReplay), () => InstantReplay, video.IsPlayback));
            contextMenuVideoPlayer.Items.Add(MenuItem("Sub stream", () => SwitchStream, video.IsAlternateStream));
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.Tile_ContextMenuStartLocalRecording), () => StartLocalRecording, video.IsLocalFileRecording));
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.Navigator_CameraToolStripMenuItemSearch), () => SearchCamera, false));
            contextMenuVideoPlayer.Items.Add(MenuItem("Event monitor", () => AddToEventMonitor, false));
            contextMenuVideoPlayer.Items.Add(MenuItem("Motion rules", () => ShowMotionRules, false));
            contextMenuVideoPlayer.Items.Add(MenuItem("VCA rules", () => ShowVcaRules, false));
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.CoordinatorViewer_ContextMenuThermalOsd), () => ShowThermalOsd, false));
            contextMenuVideoPlayer.Items.Add(MenuItem("Alarm outputs", () => TriggerAlarmOutput, false));
            ToolStripMenuItem pos = new ToolStripMenuItem("POS");
            foreach (PosMode mode in Enum.GetValues(typeof(PosMode)))
            {
                // The value is copied for each pass so that every handler keeps its own POS mode.
                PosMode posMode = mode;
                pos.DropDownItems.Add(mode.ToString(), null, (s, e) =>
                {
                    // POS items read the tile from the menu's Tag directly, since MenuItem does
                    // not build them.
                    Tile tile = contextMenuVideoPlayer.Tag as Tile;
                    if (PosTextChange != null && tile != null) PosTextChange(tile, posMode);
                });
            }
            contextMenuVideoPlayer.Items.Add(pos);
            // The view entries are added only for panoramic cameras or for videos that are already
            // a view.
            if (video.Camera is CameraPanoramic || video is VideoView)
            {
                contextMenuVideoPlayer.Items.Add(MenuItem("PTZ", () => OpenVideoViewPtz, false));
                contextMenuVideoPlayer.Items.Add(MenuItem("180", () => OpenVideoViewPanoramic180, false));
                contextMenuVideoPlayer.Items.Add(MenuItem("360", () => OpenVideoViewPanoramic360, false));
            }
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.CoordinatorViewer_ContextMenuObjectCountingStatistics), () => ObjectCountingStatistics, false));
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.CoordinatorViewer_ContextMenuObjectCountingReset), () => ObjectCountingReset, false));
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.CoordinatorViewer_ContextMenuObjectCountingOverylay), () => ObjectCountingOverylayChange, false));
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.closeCameraMenuItem), () => VideoPlayerClose, false));
        }

        public void InitializeClosedVideoPlayerContextMenu(VideoPlayer player)
        {
            // A closed player gets only the close entry, and its video is not read.
            contextMenuVideoPlayer.Items.Clear();
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.closeCameraMenuItem), () => VideoPlayerClose, false));
        }

        public void InitializeLocalVideoFilePlayerContextMenu(VideoPlayer player)
        {
            // Snapshot, the three view entries and close are always offered here, without reading
            // the player's video.
            contextMenuVideoPlayer.Items.Clear();
            contextMenuVideoPlayer.Items.Add(MenuItem("Snapshot", () => CaptureSnapshot, false));
            contextMenuVideoPlayer.Items.Add(MenuItem("PTZ", () => OpenVideoViewPtz, false));
            contextMenuVideoPlayer.Items.Add(MenuItem("180", () => OpenVideoViewPanoramic180, false));
            contextMenuVideoPlayer.Items.Add(MenuItem("360", () => OpenVideoViewPanoramic360, false));
            contextMenuVideoPlayer.Items.Add(MenuItem(CoordinatorText.GetText(TextId.closeCameraMenuItem), () => VideoPlayerClose, false));
        }

        #endregion
    }
}
