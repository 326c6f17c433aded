/*
 * A map marker for an alarm output linked to a camera, which can follow that camera's marker on
 * the map. Its trigger state picks the picture shown and decides which context menu items appear.
 * ToXml and FromXml save and load its position and ids as child elements in a fixed order. Moves
 * of the linked camera marker arrive through FireMarkerMoved and the MarkerCameraMoved event,
 * which recentre this marker. SetCenter then clears position flags on every alarm output marker
 * that shares its CameraId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client {
    public class MarkerAlarmOutput : Marker {
		#region Enums ////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The value doubles as an imageList index: None is 0, the Off aliases are 1 and the On
		/// aliases are 2. Index 0 and 1 carry the same disabled picture, so None and Off look
		/// alike.
		/// </summary>
		public enum AlarmTriggerState : int { None = 0, Off, On, Initial = Off, Normal = Off, NotTriggered = Off, Set = On, Triggered = On }

		#endregion /////////////////////////////////////////////////////////////////////////

		#region Fields ///////////////////////////////////////////////////////////////////

		/// <summary>
		/// Raised only through FireMarkerMoved; the constructor subscribes this marker's own
		/// handler.
		/// </summary>
		public event MarkerCameraHandler MarkerCameraMoved;
		public delegate void MarkerCameraHandler(MarkerCamera marker, float x, float y);

		/// <summary>
		/// Starts at None, so the On and Off menu items stay hidden until a state is set.
		/// </summary>
		private AlarmTriggerState _state = AlarmTriggerState.None;
		/// <summary>
		/// True until IsReadOnly is set; the context menu reads it to choose between the Delete
		/// item and the On/Off items.
		/// </summary>
		bool _isEdit = true;
		/// <summary>
		/// The value -1 marks an id that has not been set yet, as do the two fields below.
		/// </summary>
		int _cameraId = -1;
        int _triggerOutputNumber = -1;
        int _cameraSlot = -1;
        /// <summary>
        /// These two flags are read together in SetCenter and cleared there across all markers of
        /// the same camera.
        /// </summary>
        private bool _isMarkerInDefaultPosition = false;
        private bool _isCameraMarkerMoved = false;

        #endregion /////////////////////////////////////////////////////////////////////////

		#region Constructors /////////////////////////////////////////////////////////////

		public MarkerAlarmOutput()
            : base(Category.AlarmOutput) {
            this.InitializeComponent();
			// Read after InitializeComponent, so it captures the designer size of 32 by 32.
			NormalizedSize = this.Size;

			MarkerCameraMoved += new MarkerCameraHandler(MarkerAlarmOutput_MarkerCameraMoved);

            alarmOutputOffToolStripMenuItem.Text = CoordinatorText.GetText(TextId.AlarmTriggerOff);
            alarmOutputOnToolStripMenuItem.Text = CoordinatorText.GetText(TextId.AlarmTriggerOn);
        }

		/// <summary>
		/// Adds the offset to the scaled current centre, then SetCenter divides by the camera
		/// marker's magnification. For example, centre (10,20), Magnification 2 and offset (5,-4)
		/// give pixel (25,36), which becomes normalized (12.5,18). The int cast drops fractions
		/// before that division.
		/// </summary>
		void MarkerAlarmOutput_MarkerCameraMoved( MarkerCamera marker, float x, float y ) {
			float normalizedX = NormalizedCenter.X * Magnification + x;
			float normalizedY = NormalizedCenter.Y * Magnification + y;
			Point Center = new Point( (int)normalizedX, (int)normalizedY );
            // Set before SetCenter so that its flag check sees the camera move.
            IsCameraMarkerMoved = true;
            SetCenter( Center, marker.Magnification );
		}

		#endregion /////////////////////////////////////////////////////////////////////////

		#region Properties ///////////////////////////////////////////////////////////////

		/// <summary>
		/// CameraId, DigitalOutputNumber and CameraSlot all write Tag, so Tag holds whichever was
		/// set last. After FromXml that is DigitalOutputNumber.
		/// </summary>
		public int CameraId {
			get { return _cameraId; }
			set {
				_cameraId = value;
				Tag = value;
			}
		}

		public int DigitalOutputNumber {
			get { return _triggerOutputNumber; }
			set {
				_triggerOutputNumber = value;
				Tag = value;
			}
		}

        public int CameraSlot {
            get { return _cameraSlot; }
            set {
                _cameraSlot = value;
                Tag = value;
            }
        }

        public bool IsMarkerInDefaultPosition {
            get { return _isMarkerInDefaultPosition; }
            set { _isMarkerInDefaultPosition = value; }
        }

        public bool IsCameraMarkerMoved {
            get { return _isCameraMarkerMoved; }
            set { _isCameraMarkerMoved = value; }
        }

		public AlarmTriggerState TriggerState {
			get { return _state; }
			set {
				_state = value;
				UpdateImage();
			}
		}

		/// <summary>
		/// Only a setter: true hides the control, and either value updates _isEdit.
		/// </summary>
		public override bool IsReadOnly {
			set {
				if( value == true )
					Hide();
				_isEdit = !value;
			}
		}

		#endregion /////////////////////////////////////////////////////////////////////////

		#region Methods //////////////////////////////////////////////////////////////////

		/// <summary>
		/// The null check avoids a NullReferenceException when no handler is attached.
		/// </summary>
		public void FireMarkerMoved( MarkerCamera marker, float x, float y ) {
			if( MarkerCameraMoved == null )
				return;

			MarkerCameraMoved( marker, x, y );
		}

        /// <summary>
        /// The On and Off items both raise the double-click notification with null arguments;
        /// neither changes TriggerState here.
        /// </summary>
        private void alarmOutputOnToolStripMenuItem_Click( object sender, EventArgs e ) {
			FireMarkerDoubleClicked( this, null );
        }

        private void alarmOutputOffToolStripMenuItem_Click(object sender, EventArgs e) {
            FireMarkerDoubleClicked(this, null);
        }

        private void UpdateImage() {
			// Casts the state to its integer value to use as the image index, so a new enum value
			// needs a matching image.
			pictureBox.Image = imageList.Images[ (int)TriggerState ];
		}

		/// <summary>
		/// The child order must match the positional reads in FromXml. The centre is formatted with
		/// the invariant culture, while the integers use the current culture's formatting.
		/// </summary>
		public override string ToXml() {
			StringBuilder xml = new StringBuilder();
			xml.Append( "<MarkerAlarmOutput>" );
			xml.AppendFormat( CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>", NormalizedCenter.X, NormalizedCenter.Y );
			xml.AppendFormat( "<CameraId>{0}</CameraId>", CameraId );
            xml.AppendFormat("<CameraSlot>{0}</CameraSlot>", CameraSlot);
			xml.AppendFormat( "<DigitalOutputNumber>{0}</DigitalOutputNumber>", DigitalOutputNumber );
            xml.AppendFormat("<Text>{0}</Text>", System.Security.SecurityElement.Escape(Text));
			xml.Append( "</MarkerAlarmOutput>" );
			return xml.ToString();
		}

		/// <summary>
		/// Reads children by position, not by name: Center, CameraId, CameraSlot,
		/// DigitalOutputNumber, Text. A missing attribute or sibling throws a
		/// NullReferenceException, and a non-numeric id throws from int.Parse.
		/// </summary>
		public override void FromXml( XmlNode markerNode ) {
			if( markerNode == null )
				return;

			if( markerNode.FirstChild == null )
				return;

			XmlNode xmlNode = markerNode.FirstChild;
			float x = ParseFloat( xmlNode.Attributes[ "x" ].Value );
			float y = ParseFloat( xmlNode.Attributes[ "y" ].Value );
			NormalizedCenter = new PointF( x, y );

			xmlNode = xmlNode.NextSibling;
			CameraId = int.Parse( xmlNode.InnerText );

			xmlNode = xmlNode.NextSibling;
            CameraSlot = int.Parse(xmlNode.InnerText);

            xmlNode = xmlNode.NextSibling;
            DigitalOutputNumber = int.Parse(xmlNode.InnerText);

            xmlNode = xmlNode.NextSibling;
            // InnerText returns the text with the escaping from ToXml undone.
            Text = xmlNode.InnerText;
            
			// Loading always resets the state to None, so a loaded marker shows image 0 and no
			// On/Off items.
			TriggerState = AlarmTriggerState.None;
        }

        /// <summary>
        /// Stores the centre divided by magnification. If both flags are set, IsCameraMarkerMoved
        /// is cleared on all same-camera markers and the default flag is kept. If only the default
        /// flag is set, that flag is cleared instead.
        /// </summary>
        public override void SetCenter(PointF center, float magnification) {
            NormalizedCenter = new PointF { X = center.X / magnification, Y = center.Y / magnification };
            _magnification = magnification;
            UpdateLocation();
            if (IsCameraMarkerMoved && IsMarkerInDefaultPosition) {
                SetAlarmMarkersIsCameraMarkerMoved(this);
            } else if (IsMarkerInDefaultPosition) {
                SetAlarmMarkersIsMarkerInDefaultPosition(this);
            }
        }

        /// <summary>
        /// Sets IsCameraMarkerMoved of all alarm output markers on the map that are
        /// attached to the same camera to false
        /// </summary>
        /// <param name="marker"></param>
        private void SetAlarmMarkersIsCameraMarkerMoved(MarkerAlarmOutput marker) {
            if (marker == null || marker.Map == null || marker.Map.MarkerAlarmOutputs.Count == 0) return;
            // The match includes this marker itself, so its own flag is cleared too.
            var markersToAdjust = marker.Map.MarkerAlarmOutputs.FindAll(x => x.CameraId == marker.CameraId).ToList();
            if (markersToAdjust == null || markersToAdjust.Count == 0) return;
            foreach (var m in markersToAdjust) {
                m.IsCameraMarkerMoved = false;
            }
        }

        /// <summary>
        /// Sets IsMarkerInDefaultPosition of all alarm output markers on the map that are
        /// attached to the same camera to false
        /// </summary>
        /// <param name="marker"></param>
        private void SetAlarmMarkersIsMarkerInDefaultPosition(MarkerAlarmOutput marker) {
            // Same lookup as above, but it clears IsMarkerInDefaultPosition on every alarm output
            // marker with this CameraId.
            if (marker == null || marker.Map == null || marker.Map.MarkerAlarmOutputs.Count == 0) return;
            var markersToAdjust = marker.Map.MarkerAlarmOutputs.FindAll(x => x.CameraId == marker.CameraId).ToList();
            if (markersToAdjust == null || markersToAdjust.Count == 0) return;
            foreach (var m in markersToAdjust) {
                m.IsMarkerInDefaultPosition = false;
            }
        }

        private void alarmOutputDeleteToolStripMenuItem_Click( object sender, EventArgs e ) {
			FireMarkerDeleteRequested();
		}

		/// <summary>
		/// In edit mode only Delete is offered. Otherwise None shows nothing, Off offers On, and On
		/// offers Off.
		/// </summary>
		private void contextMenuStripAlarmOutputs_Opening( object sender, CancelEventArgs e ) {
			if( _isEdit ) {
                alarmOutputDeleteToolStripMenuItem.Visible = true;
                alarmOutputOnToolStripMenuItem.Visible = false;
                alarmOutputOffToolStripMenuItem.Visible = false;
            } else {
                if( TriggerState == AlarmTriggerState.None ) {
                    alarmOutputOnToolStripMenuItem.Visible = false;
                    alarmOutputOffToolStripMenuItem.Visible = false;
                    alarmOutputDeleteToolStripMenuItem.Visible = false;
                } else if( _state == AlarmTriggerState.Off ) {
                    alarmOutputOnToolStripMenuItem.Visible = true;
                    alarmOutputOffToolStripMenuItem.Visible = false;
                    alarmOutputDeleteToolStripMenuItem.Visible = false;
                } else if( _state == AlarmTriggerState.On ) {
                    alarmOutputOnToolStripMenuItem.Visible = false;
                    alarmOutputOffToolStripMenuItem.Visible = true;
                    alarmOutputDeleteToolStripMenuItem.Visible = false;
                }
            }
        }

        #endregion /////////////////////////////////////////////////////////////////////////

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelButton;
		private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripAlarmOutputs;
        private System.Windows.Forms.ToolStripMenuItem alarmOutputOnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alarmOutputOffToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alarmOutputDeleteToolStripMenuItem;

		/// <summary>
		/// The components container owns the image list and the context menu, so disposing it
		/// releases them.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Image keys 0 and 1 name the same disabled picture, so the first two trigger states share
		/// one look.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( MarkerAlarmOutput ) );
			this.labelButton = new System.Windows.Forms.Label();
			this.imageList = new System.Windows.Forms.ImageList( this.components );
            this.contextMenuStripAlarmOutputs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.alarmOutputOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmOutputOffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmOutputDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBox ) ).BeginInit();
            this.contextMenuStripAlarmOutputs.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.ErrorImage = null;
            this.pictureBox.InitialImage = null;
            this.pictureBox.Size = new System.Drawing.Size( 32, 32 );
            // 
            // labelButton
            // 
            this.labelButton.AutoSize = true;
            this.labelButton.BackColor = System.Drawing.Color.Transparent;
            this.labelButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelButton.ImageIndex = 1;
            this.labelButton.ImageList = this.imageList;
            this.labelButton.Location = new System.Drawing.Point( 0, 0 );
            this.labelButton.Margin = new System.Windows.Forms.Padding( 0 );
            this.labelButton.Name = "labelButton";
            this.labelButton.Size = new System.Drawing.Size( 0, 13 );
            this.labelButton.TabIndex = 2;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList.ImageStream" ) ) );
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName( 0, "AlarmTrigger_Disabled.png" );
            this.imageList.Images.SetKeyName( 1, "AlarmTrigger_Disabled.png" );
            this.imageList.Images.SetKeyName( 2, "AlarmTrigger.png" );
            // 
            // contextMenuStripAlarmOutputs
            // 
            this.contextMenuStripAlarmOutputs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.alarmOutputOnToolStripMenuItem,
            this.alarmOutputOffToolStripMenuItem,
            this.alarmOutputDeleteToolStripMenuItem});
            this.contextMenuStripAlarmOutputs.Name = "contextMenuStrip1";
            this.contextMenuStripAlarmOutputs.Size = new System.Drawing.Size(153, 92);
            this.contextMenuStripAlarmOutputs.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripAlarmOutputs_Opening);
            // 
            // alarmOutputOnToolStripMenuItem
            // 
            this.alarmOutputOnToolStripMenuItem.Name = "alarmOutputOnToolStripMenuItem";
            this.alarmOutputOnToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.alarmOutputOnToolStripMenuItem.Text = "On";
            this.alarmOutputOnToolStripMenuItem.Click += new System.EventHandler(this.alarmOutputOnToolStripMenuItem_Click);
            // 
            // alarmOutputOffToolStripMenuItem
            // 
            this.alarmOutputOffToolStripMenuItem.Name = "alarmOutputOffToolStripMenuItem";
            this.alarmOutputOffToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.alarmOutputOffToolStripMenuItem.Text = "Off";
            this.alarmOutputOffToolStripMenuItem.Click += new System.EventHandler(this.alarmOutputOffToolStripMenuItem_Click);
            // 
            // alarmOutputDeleteToolStripMenuItem
            // 
            this.alarmOutputDeleteToolStripMenuItem.Name = "alarmOutputDeleteToolStripMenuItem";
            this.alarmOutputDeleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.alarmOutputDeleteToolStripMenuItem.Text = "Delete";
            this.alarmOutputDeleteToolStripMenuItem.Click += new System.EventHandler(this.alarmOutputDeleteToolStripMenuItem_Click);
            // 
            // MarkerAlarmOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStripAlarmOutputs;
            this.Controls.Add( this.labelButton );
            this.Name = "MarkerAlarmOutput";
            this.Size = new System.Drawing.Size( 32, 32 );
            this.Controls.SetChildIndex( this.pictureBox, 0 );
            this.Controls.SetChildIndex( this.labelButton, 0 );
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBox ) ).EndInit();
            this.contextMenuStripAlarmOutputs.ResumeLayout(false);
            this.ResumeLayout( false );
            this.PerformLayout();
        }
        #endregion
	}
}
