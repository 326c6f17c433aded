/*
 * A panel that keeps a list of tile panels, each holding at most one player, and arranges them in
 * a near-square grid. GetFirstAvailableTile reuses an empty tile or creates a new one. A new tile
 * is hooked so that a player placed in it receives the stored display settings. LayoutTiles
 * recalculates the grid on every add, remove and resize. Each setting setter stores its value and
 * pushes all settings to every current player. The update methods find the player showing a given
 * video and forward the call to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Lays the video tiles out in a grid, one VideoPlayer per tile, and passes the display
    /// settings of the Video Player Testing tab on to every player, including players added later.
    /// </summary>
    public partial class VideoTiledPanel : UserControl
    {
        /// <summary>
        /// The tiles in grid order: a tile's index decides its cell, and only these tiles are laid
        /// out and searched for players.
        /// </summary>
        private readonly List<Panel> _tiles = new List<Panel>();
        /// <summary>
        /// Every flag except this one starts true; Apply copies the flags to each player when it is
        /// added and on every setter call.
        /// </summary>
        private bool _isPosTextBoxVisible;
        private bool _isCaptionBarVisible = true;
        private bool _isStatusBarVisible = true;
        private bool _isCloseButtonOnCaptionBarVisible = true;
        private bool _isCloseButtonOnStatusBarVisible = true;
        private bool _isInstantPlaybackButtonVisible = true;
        private bool _isSelectionCheckboxVisible = true;
        private bool _isRecordingLocallyVisible = true;
        /// <summary>
        /// These colors are Empty until set, and Apply skips Empty values, so players keep their
        /// own border colors until a color is chosen.
        /// </summary>
        private Color _selectedColor;
        private Color _unselectedColor;

        public VideoTiledPanel()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// A new list is built on each call from the direct children of the tiles, so a player
        /// nested deeper is not found, and changing the returned list does not change the panel.
        /// </summary>
        public List<VideoPlayer> VideoPlayers
        {
            get
            {
                var videoPlayers = new List<VideoPlayer>();
                foreach (var tile in _tiles)
                {
                    foreach (Control control in tile.Controls)
                    {
                        if (control is VideoPlayer)
                        {
                            videoPlayers.Add((VideoPlayer)control);
                        }
                    }
                }
                return videoPlayers;
            }
        }

        public bool IsPosTextBoxVisible
        {
            get { return _isPosTextBoxVisible; }
            // Each setter reapplies every setting to every current player, not only the one that
            // changed.
            set { _isPosTextBoxVisible = value; ApplyToAll(); }
        }

        public bool IsCaptionBarVisible
        {
            get { return _isCaptionBarVisible; }
            set { _isCaptionBarVisible = value; ApplyToAll(); }
        }

        public bool IsStatusBarVisible
        {
            get { return _isStatusBarVisible; }
            set { _isStatusBarVisible = value; ApplyToAll(); }
        }

        public bool IsCloseButtonOnCaptionBarVisible
        {
            get { return _isCloseButtonOnCaptionBarVisible; }
            set { _isCloseButtonOnCaptionBarVisible = value; ApplyToAll(); }
        }

        public bool IsCloseButtonOnStatusBarVisible
        {
            get { return _isCloseButtonOnStatusBarVisible; }
            set { _isCloseButtonOnStatusBarVisible = value; ApplyToAll(); }
        }

        public bool IsInstantPlaybackButtonVisible
        {
            get { return _isInstantPlaybackButtonVisible; }
            set { _isInstantPlaybackButtonVisible = value; ApplyToAll(); }
        }

        public bool IsSelectionCheckboxVisible
        {
            get { return _isSelectionCheckboxVisible; }
            set { _isSelectionCheckboxVisible = value; ApplyToAll(); }
        }

        public bool IsRecordingLocallyVisible
        {
            get { return _isRecordingLocallyVisible; }
            set { _isRecordingLocallyVisible = value; ApplyToAll(); }
        }

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set { _selectedColor = value; ApplyToAll(); }
        }

        public Color UnselectedColor
        {
            get { return _unselectedColor; }
            set { _unselectedColor = value; ApplyToAll(); }
        }

        #endregion

        #region Tiles

        /// <summary>
        /// Returns the first tile that holds no player; a new tile is added when all are taken.
        /// </summary>
        public Panel GetFirstAvailableTile()
        {
            foreach (var tile in _tiles)
            {
                // A tile counts as free only when it holds no controls at all.
                if (tile.Controls.Count == 0)
                {
                    return tile;
                }
            }
            var newTile = new Panel();
            // The handler is attached before any player is placed in the tile, so
            // Tile_ControlAdded applies the settings to that player.
            newTile.ControlAdded += Tile_ControlAdded;
            _tiles.Add(newTile);
            Controls.Add(newTile);
            // The layout runs after the add, so the new tile gets bounds and the existing tiles
            // shrink to make room.
            LayoutTiles();
            return newTile;
        }

        /// <summary>
        /// Removes a tile, given either the tile or the player in it.
        /// </summary>
        public void RemoveTile(Control tile)
        {
            // Either a tile or a control whose direct parent is a tile is accepted; anything else
            // returns without change.
            var panel = tile as Panel;
            if (panel == null || !_tiles.Contains(panel))
            {
                panel = tile.Parent as Panel;
            }
            if (panel == null || !_tiles.Contains(panel))
            {
                return;
            }
            _tiles.Remove(panel);
            Controls.Remove(panel);
            // The children are removed first, so disposing the tile does not also dispose the
            // player.
            panel.Controls.Clear();
            panel.Dispose();
            LayoutTiles();
        }

        public void Clear()
        {
            // The loop runs over a snapshot, because RemoveTile removes entries from _tiles.
            foreach (var tile in _tiles.ToArray())
            {
                RemoveTile(tile);
            }
        }

        private void LayoutTiles()
        {
            // With no tiles, returning here also avoids dividing by zero columns and rows.
            if (_tiles.Count == 0)
            {
                return;
            }
            // Example: 5 tiles give ceil(sqrt 5) = 3 columns and (5+2)/3 = 2 rows. On 640x480 that
            // is 213x240 cells, and tile 4 is placed at (213, 240). Integer division can leave a
            // few pixels uncovered at the right and bottom edges.
            int columns = (int)Math.Ceiling(Math.Sqrt(_tiles.Count));
            int rows = (_tiles.Count + columns - 1) / columns;
            int width = ClientSize.Width / columns;
            int height = ClientSize.Height / rows;
            for (int index = 0; index < _tiles.Count; index++)
            {
                // Tiles fill each row from left to right before the next row starts.
                _tiles[index].Bounds = new Rectangle((index % columns) * width, (index / columns) * height, width, height);
            }
        }

        private void VideoTiledPanel_Resize(object sender, EventArgs e)
        {
            LayoutTiles();
        }

        private void Tile_ControlAdded(object sender, ControlEventArgs e)
        {
            // Only a VideoPlayer receives the settings; other controls added to a tile are left
            // alone.
            var videoPlayer = e.Control as VideoPlayer;
            if (videoPlayer != null)
            {
                Apply(videoPlayer);
            }
        }

        #endregion

        #region Video updates

        /// <summary>
        /// Returns the first player whose Video equals the given one, or null; the update methods
        /// below then do nothing.
        /// </summary>
        private VideoPlayer Find(Video video)
        {
            foreach (var videoPlayer in VideoPlayers)
            {
                if (videoPlayer.Video == video)
                {
                    return videoPlayer;
                }
            }
            return null;
        }

        public void UpdateVideoTime(Video video, DateTime time)
        {
            var videoPlayer = Find(video);
            if (videoPlayer != null) videoPlayer.UpdateVideoTime(time);
        }

        public void UpdateVideoState(Video video)
        {
            var videoPlayer = Find(video);
            if (videoPlayer != null) videoPlayer.UpdateVideoState();
        }

        public void ShowPosText(Video video, string text)
        {
            var videoPlayer = Find(video);
            if (videoPlayer != null) videoPlayer.PosText = text;
        }

        public void ShowIndicator(Video video, VideoIndicator indicator)
        {
            var videoPlayer = Find(video);
            if (videoPlayer != null) videoPlayer.VideoIndicators = indicator;
        }

        private void ApplyToAll()
        {
            foreach (var videoPlayer in VideoPlayers)
            {
                Apply(videoPlayer);
            }
        }

        /// <summary>
        /// The caption bar is switched between the Visible and Hidden modes; the other flags are
        /// copied directly to the player, its caption bar and its status bar.
        /// </summary>
        private void Apply(VideoPlayer videoPlayer)
        {
            videoPlayer.IsPosTextBoxVisible = _isPosTextBoxVisible;
            videoPlayer.CaptionBarDisplayMode = _isCaptionBarVisible ? VideoPlayer.CaptionBarMode.Visible : VideoPlayer.CaptionBarMode.Hidden;
            videoPlayer.CaptionBar.IsCloseButtonVisible = _isCloseButtonOnCaptionBarVisible;
            videoPlayer.StatusBar.Visible = _isStatusBarVisible;
            videoPlayer.StatusBar.IsInstantPlaybackButtonVisible = _isInstantPlaybackButtonVisible;
            videoPlayer.StatusBar.IsSelectionCheckboxVisible = _isSelectionCheckboxVisible;
            // An Empty color is skipped, so it does not overwrite the player's existing border
            // color.
            if (!_selectedColor.IsEmpty) videoPlayer.BorderColorSelected = _selectedColor;
            if (!_unselectedColor.IsEmpty) videoPlayer.BorderColorUnselected = _unselectedColor;
        }

        #endregion
    }
}
