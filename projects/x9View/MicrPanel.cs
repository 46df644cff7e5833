/*
 * Shows one check's front image above five editable MICR fields: auxiliary on-us, EPC, route
 * number, on-us and amount. DoUpdate loads the boxes from the item's MICR data, lays them out
 * right to left to fit their maximum lengths, updates the error count and redraws the image scaled
 * to 96 DPI. Edits are written back to the MICR object whenever a text box loses focus. Each text
 * box's Tag holds a bool recording whether its text was already selected on entry, and Open and
 * Close enable and disable the controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace x9View
{
    /// <summary>
    /// Panel for reviewing and editing a check's MICR data.
    /// </summary>
    public class MicrPanel : ReviewPanel
    {
        #region Class Data Members

        /// <summary>
        /// Required Designer variable.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        #endregion
        #region Instance Properties and Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public MicrPanel()
        {
            // Each text box's Tag must hold a bool before any mouse-up, because OnMouseUp unboxes
            // it with (bool) and a null Tag would throw; false means the text has not yet been
            // selected during this visit.
            m_auxonus.Tag = false;
            m_epc.Tag = false;
            m_routeNumber.Tag = false;
            m_onus.Tag = false;
            m_amount.Tag = false;

            DoLayout();
        }
        /// <summary>
        /// Updates the controls layout.
        /// </summary>
        private void DoLayout()
        {
            //  Determine the size of the text boxes...

            int maxLength = Math.Max( m_amount.Text.Length, 10 );
            // The amount box never allows fewer than 10 characters, but widens to fit a longer
            // amount already shown, which is why DoUpdate fills the text before laying out.
            m_amount.MaxLength = maxLength;

            // The gap between the first two boxes sets the spacing for all; from the designer
            // positions it is 424 - (318 + 100) = 6, and the placement below leaves that gap
            // unchanged, so repeated calls keep it.
            int padding = m_epc.Left - m_auxonus.Right;

            // Width is MaxLength zeros measured in the box's own font, so each box is just wide
            // enough for a full field.
            Size cs = TextRenderer.MeasureText( new string( '0', m_amount.MaxLength ), m_amount.Font );
            // Amount keeps its right edge and grows leftward; every box after it is placed left of
            // the previous one, separated by padding, with its label aligned to its left edge.
            m_amount.Left = m_amount.Right - cs.Width;
            m_amount.Width = cs.Width;
            m_amountLabel.Left = m_amount.Left;

            cs = TextRenderer.MeasureText( new string( '0', m_onus.MaxLength ), m_onus.Font );
            m_onus.Left = m_amount.Left - ( cs.Width + padding );
            m_onus.Width = cs.Width;
            m_onusLabel.Left = m_onus.Left;

            cs = TextRenderer.MeasureText( new string( '0', m_routeNumber.MaxLength ), m_routeNumber.Font );
            m_routeNumber.Left = m_onus.Left - ( cs.Width + padding );
            m_routeNumber.Width = cs.Width;
            m_routeNumberLabel.Left = m_routeNumber.Left;

            cs = TextRenderer.MeasureText( new string( '0', m_epc.MaxLength ), m_epc.Font );
            m_epc.Left = m_routeNumber.Left - ( cs.Width + padding );
            m_epc.Width = cs.Width;
            m_epcLabel.Left = m_epc.Left;

            cs = TextRenderer.MeasureText( new string( '0', m_auxonus.MaxLength ), m_auxonus.Font );
            m_auxonus.Left = m_epc.Left - ( cs.Width + padding );
            m_auxonus.Width = cs.Width;
            m_auxonusLabel.Left = m_auxonus.Left;
        }
        /// <summary>
        /// Refreshes the displayed check image.
        /// </summary>
        private void RefreshImage()
        {
            bool freeImage = false;
            // The previous image is kept so it can be disposed only after the replacement is
            // assigned, so the picture box never holds a disposed image.
            Image oldImage = m_checkImage.Image;

            if (m_item != null)
            {
                //	Update the popup window...
                if (AMPLIB.IsPopupVisible)
                    AMPLIB.ShowPopup( Handle, m_item );

                //  Show image...
                WorkImage frontImage = m_item.Front( 0 );
                if (frontImage != null)
                {
                    Image hImg = frontImage.Image;
                    if (hImg != null)
                    {
                        //  Image size and resolution...
                        int width = hImg.Width;
                        int height = hImg.Height;
                        float hResolution = hImg.HorizontalResolution;
                        float vResolution = hImg.VerticalResolution;
                        // check_x comes from pixel width and horizontal DPI: 1200 px at 200 DPI
                        // gives (1300 * 100 / 200 + 5) / 10 = 65, which hides the auxiliary on-us
                        // box unless its data is nonblank, while 1300 px gives 70 and shows it.
                        int check_x = ( (int)( ( width + hResolution / 2f ) * 100d / hResolution ) + 5 ) / 10;

                        // If auxonus is to short for new image OR
                        // if no check image was supplied for this x.9_Check (but there is aux onus data) OK
                        // Else Hide aux onus text box - 

                        if ( check_x > 65 || m_item.MICR.AuxilliaryOnUs.Trim().Length > 0 )
                        {
                            // Only this branch enables the aux on-us box; Open leaves it alone, so
                            // its state after opening is decided here.
                            m_auxonusLabel.Visible = true;
                            m_auxonus.Visible = true;

                            m_auxonusLabel.Enabled = true;
                            m_auxonus.Enabled = true;
                        }
                        else
                        {
                            m_auxonusLabel.Visible = false;
                            m_auxonus.Visible = false;
                        }

                        //  Actual size and resolution...
                        float newX = 96f / hResolution;
                        // Scaling to 96 DPI: a 1200 x 500 image at 200 DPI becomes 576 x 240.
                        float newY = 96f / vResolution;
                        int aWidth = (int)( width * newX );
                        int aHeight = (int)( height * newY );

                        Bitmap bitmap = new Bitmap( aWidth, aHeight );
                        Graphics graphics = Graphics.FromImage( bitmap );
                        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                        graphics.DrawImage( hImg, new Rectangle( 0, 0, aWidth, aHeight ), 0, 0, hImg.Width, hImg.Height, GraphicsUnit.Pixel );
                        graphics.Dispose();

                        // The picture box keeps its right and bottom edges, matching its
                        // bottom-right anchor, and takes the scaled size.
                        m_checkImage.SetBounds( m_checkImage.Right - aWidth, m_checkImage.Bottom - aHeight, aWidth, aHeight );
                        m_checkImage.Image = bitmap;
                        freeImage = true;

                        //	Free the image...
                        hImg.Dispose();
                        hImg = null;
                    }

                    //	Free the working data image...
                    frontImage.Dispose();
                    frontImage = null;
                }
            }

            // With no item, no front image or no image data, the picture box is emptied.
            if (!freeImage)
                m_checkImage.Image = null;

            if (oldImage != null)
            {
                oldImage.Dispose();
                oldImage = null;
            }
        }
        /// <summary>
        /// Implements virtual in base class to update control for a check UI...
        /// </summary>
        protected override void UpdateData()
        {
            // Empty defaults leave the boxes blank when there is no item or no MICR data.
            string auxonus = "";
            string epc = "";
            string routeNumber = "";
            string onus = "";
            string amount = "";

            if (m_item != null)
            {
                MelsaRia.x9IF.IMICR micr = m_item.MICR;
                if (micr != null)
                {
                    auxonus = micr.AuxilliaryOnUs;
                    epc = micr.Epc;
                    routeNumber = micr.RouteNumber;
                    onus = micr.OnUs;
                    amount = micr.Amount;
                }
            }

            m_auxonus.Text = auxonus;
            m_epc.Text = epc;
            m_routeNumber.Text = routeNumber;
            // Only on-us is trimmed for display; OnLostFocus writes the box text back, so the
            // trimmed value is what gets stored.
            m_onus.Text = onus.Trim();
            m_amount.Text = amount;
        }
        /// <summary>
        /// An item counts as bad for this panel exactly when its MICR data reports IsBad.
        /// </summary>
        protected override bool IsBad( x9Item item )
        {
            return item.MICR.IsBad;
        }
        /// <summary>
        /// Performs real update action, so it can be wrapped to detect recursion.
        /// </summary>
        protected override void DoUpdate()
        {
            // Order matters: text first so DoLayout sizes the amount box from the new amount, then
            // the error count, and the image last because it decides aux on-us visibility.
            UpdateData();
            DoLayout();
            UpdateErrorCount();

            RefreshImage();
        }
        /// <summary>
        /// Opens the panel to the specified file and item index...
        /// </summary>
        public override void Open( ImageFile f, int selectedIndex )
        {
            // Base opening runs first; with a null file nothing is enabled, and the aux on-us box
            // is left for RefreshImage.
            base.Open( f, selectedIndex );

            //	Handle open...
            if (f != null)
            {
                m_checkImage.Enabled = true;
                m_epc.Enabled = true;
                m_epcLabel.Enabled = true;
                m_routeNumber.Enabled = true;
                m_routeNumberLabel.Enabled = true;
                m_onus.Enabled = true;
                m_onusLabel.Enabled = true;
                m_amount.Enabled = true;
                m_amountLabel.Enabled = true;
                m_A1.Enabled = true;
                m_A2.Enabled = true;
                m_B1.Enabled = true;
                m_B2.Enabled = true;
                m_C1.Enabled = true;
                m_C2.Enabled = true;
                m_D1.Enabled = true;
                m_D2.Enabled = true;
            }
        }
        /// <summary>
        /// Sets the initial focus into the panel...
        /// </summary>
        public override void SetInitialFocus( bool doControl )
        {
            // The panel takes focus first, so focus lands here even when doControl is false or no
            // field is bad.
            Focus();
            if (m_item != null && doControl)
            {
                //	Find the control to set focus to...
                MelsaRia.x9IF.IMICR micr = m_item.MICR;
                TextBox control = null;

                // Fields are tried in on-screen order, left to right; the first bad one gets focus
                // with its text selected and is remembered in m_lastFocus.
                if (micr.IsBad_AuxOnUs)
                    control = m_auxonus;
                else if (micr.IsBad_Epc)
                    control = m_epc;
                else if (micr.IsBad_RouteNumber)
                    control = m_routeNumber;
                else if (micr.IsBad_OnUs)
                    control = m_onus;
                else if (micr.IsBad_Amount)
                    control = m_amount;

                //	Set the focus...
                if (control != null)
                {
                    control.Focus();
                    m_lastFocus = control;
                    control.SelectAll();
                }
            }
        }
        /// <summary>
        /// Closes the panel...
        /// </summary>
        public override void Close()
        {
            //	Close any inquiry popup...
            AMPLIB.ClosePopup();
            // The inquiry popup is closed before base closing; afterwards every control is
            // disabled, aux on-us is also hidden, and all fields are emptied.
            base.Close();

            //	Disable...
            m_checkImage.Enabled = false;
            m_auxonus.Enabled = false;
            m_auxonusLabel.Enabled = false;
            m_auxonus.Visible = false;
            m_auxonusLabel.Visible = false;

            m_epc.Enabled = false;
            m_epcLabel.Enabled = false;
            m_routeNumber.Enabled = false;
            m_routeNumberLabel.Enabled = false;
            m_onus.Enabled = false;
            m_onusLabel.Enabled = false;
            m_amount.Enabled = false;
            m_amountLabel.Enabled = false;

            //	Clear...
            m_checkImage.Image = null;
            m_auxonus.Text = "";
            m_epc.Text = "";
            m_routeNumber.Text = "";
            m_onus.Text = "";
            m_amount.Text = "";

            m_A1.Enabled = false;
            m_A2.Enabled = false;
            m_B1.Enabled = false;
            m_B2.Enabled = false;
            m_C1.Enabled = false;
            m_C2.Enabled = false;
            m_D1.Enabled = false;
            m_D2.Enabled = false;
        }
        /// <summary>
        /// Called when control loses focus to trigger updating of data.
        /// </summary>
        protected override void OnLostFocus( object sender, System.EventArgs e )
        {
            if (m_item != null)
            {
                // All five fields are written back whichever box lost focus, then base handling
                // runs, then UpdateData reloads the boxes from the MICR object.
                MelsaRia.x9IF.IMICR micr = m_item.MICR;
                if (micr != null)
                {
                    //	Update the data...
                    micr.AuxilliaryOnUs = m_auxonus.Text;
                    micr.Epc = m_epc.Text;
                    micr.RouteNumber = m_routeNumber.Text;
                    micr.OnUs = m_onus.Text;
                    micr.Amount = m_amount.Text;

                    //	Base handling...
                    base.OnLostFocus( sender, e );

                    //	Redisplay...
                    UpdateData();
                }
            }
        }
        /// <summary>
        /// Sets the focus appropriately...
        /// </summary>
        protected override void SetFocus()
        {
            if (m_item != null)
            {
                // Acts only while a text box is active; only aux on-us, route number and on-us are
                // checked, and if none is bad the active box keeps focus and has its text selected
                // again.
                TextBox control = ActiveControl as TextBox;
                if (control != null)
                {
                    MelsaRia.x9IF.IMICR micr = m_item.MICR;
                    if (micr.IsBad_AuxOnUs)
                        control = m_auxonus;
                    else if (micr.IsBad_RouteNumber)
                        control = m_routeNumber;
                    else if (micr.IsBad_OnUs)
                        control = m_onus;

                    if (control != null)
                    {
                        control.Focus();
                        m_lastFocus = control;
                        control.SelectAll();
                    }
                }
            }
        }
        /// <summary>
        /// Shows a no errors remain...
        /// </summary>
        protected override void ShowError()
        {
            // Walks up to the outermost parent so the message box is owned by the top-level
            // window.
            Control parent = this;
            while (parent.Parent != null)
                parent = parent.Parent;

            MessageBoxEx.Show( parent, "No more items need completion." );
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Caled when the control loses focus, used to clear the handled by mouse flag.
        /// </summary>
        private void OnLeave( object sender, System.EventArgs e )
        {
            // Resetting the bool Tag makes the next entry into this box select its text again.
            TextBox control = sender as TextBox;
            if (control != null)
                control.Tag = false;
        }
        /// <summary>
        /// Selects all the text if the user wasn't in the control
        /// so if arrives by mouse.
        /// </summary>
        private void OnMouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
        {
            TextBox control = sender as TextBox;
            // A first click into a box with no selection selects everything and sets Tag, so later
            // clicks during the same visit place the caret normally.
            if (control != null && (bool)control.Tag == false && control.SelectionLength == 0)
            {
                control.SelectAll();
                m_lastFocus = control;

                control.Tag = true;
            }
        }
        /// <summary>
        /// Selects all code if the mouse isn't down...
        /// </summary>
        private void OnGotFocus( object sender, System.EventArgs e )
        {
            TextBox control = sender as TextBox;
            // Entry by keyboard selects all here; when focus arrives by mouse a button is still
            // down, so selection is left to OnMouseUp.
            if (control != null && Control.MouseButtons == MouseButtons.None)
            {
                control.SelectAll();
                m_lastFocus = control;

                control.Tag = true;
            }
        }

        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed disposal releases the designer container; the base class always runs.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void InitializeComponent()
        {
            m_checkImage = new System.Windows.Forms.PictureBox();
            m_amount = new System.Windows.Forms.TextBox();
            m_onus = new System.Windows.Forms.TextBox();
            m_routeNumber = new System.Windows.Forms.TextBox();
            m_epc = new System.Windows.Forms.TextBox();
            m_auxonus = new System.Windows.Forms.TextBox();
            m_auxonusLabel = new System.Windows.Forms.Label();
            m_epcLabel = new System.Windows.Forms.Label();
            m_routeNumberLabel = new System.Windows.Forms.Label();
            m_onusLabel = new System.Windows.Forms.Label();
            m_amountLabel = new System.Windows.Forms.Label();
            m_A1 = new System.Windows.Forms.Label();
            m_A2 = new System.Windows.Forms.Label();
            m_B2 = new System.Windows.Forms.Label();
            m_B1 = new System.Windows.Forms.Label();
            m_D2 = new System.Windows.Forms.Label();
            m_D1 = new System.Windows.Forms.Label();
            m_C2 = new System.Windows.Forms.Label();
            m_C1 = new System.Windows.Forms.Label();
            this.m_imageNavigator = new x9View.ImageNavigator();
            this.m_errorCount = new System.Windows.Forms.Label();
            this.m_cbErr = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_checkImage)).BeginInit();
            this.SuspendLayout();

            var font = new Font( "MICR", 12, FontStyle.Regular, GraphicsUnit.Point,
                                ( (byte)( 0 ) ) );

            // 
            // m_checkImage
            // 
            m_checkImage.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_checkImage.Enabled = false;
            m_checkImage.Location = new System.Drawing.Point( 3, 3 );
            m_checkImage.Name = "m_checkImage";
            m_checkImage.Size = new System.Drawing.Size( 777, 320 );
            m_checkImage.TabIndex = 1;
            m_checkImage.TabStop = false;
            m_checkImage.MouseClick += m_checkImage_MouseClick;
            // 
            // m_amount
            // 
            m_amount.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_amount.Enabled = false;
            m_amount.Font = font;
            m_amount.Location = new System.Drawing.Point( 664, 329 );
            m_amount.MaxLength = 10;
            m_amount.Name = "m_amount";
            m_amount.Size = new System.Drawing.Size( 116, 24 );
            m_amount.TabIndex = 4;
            m_amount.GotFocus += OnGotFocus;
            m_amount.KeyUp += OnKeyUp;
            m_amount.Leave += OnLeave;
            m_amount.LostFocus += OnLostFocus;
            m_amount.MouseUp += OnMouseUp;
            // 
            // m_onus
            // 
            m_onus.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_onus.Enabled = false;
            m_onus.Font = font;
            m_onus.Location = new System.Drawing.Point( 558, 329 );
            m_onus.MaxLength = 20;
            m_onus.Name = "m_onus";
            m_onus.Size = new System.Drawing.Size( 100, 24 );
            m_onus.TabIndex = 3;
            m_onus.GotFocus += OnGotFocus;
            m_onus.KeyUp += OnKeyUp;
            m_onus.Leave += OnLeave;
            m_onus.LostFocus += OnLostFocus;
            m_onus.MouseUp += OnMouseUp;
            // 
            // m_routeNumber
            // 
            m_routeNumber.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_routeNumber.Enabled = false;
            m_routeNumber.Font = font;
            m_routeNumber.Location = new System.Drawing.Point( 452, 329 );
            m_routeNumber.MaxLength = 9;
            m_routeNumber.Name = "m_routeNumber";
            m_routeNumber.Size = new System.Drawing.Size( 100, 24 );
            m_routeNumber.TabIndex = 2;
            m_routeNumber.GotFocus += OnGotFocus;
            m_routeNumber.KeyUp += OnKeyUp;
            m_routeNumber.Leave += OnLeave;
            m_routeNumber.LostFocus += OnLostFocus;
            m_routeNumber.MouseUp += OnMouseUp;
            // 
            // m_epc
            // 
            m_epc.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_epc.Enabled = false;
            m_epc.Font = font;
            m_epc.Location = new System.Drawing.Point( 424, 329 );
            m_epc.MaxLength = 1;
            m_epc.Name = "m_epc";
            m_epc.Size = new System.Drawing.Size( 22, 24 );
            m_epc.TabIndex = 1;
            m_epc.GotFocus += OnGotFocus;
            m_epc.KeyUp += OnKeyUp;
            m_epc.Leave += OnLeave;
            m_epc.LostFocus += OnLostFocus;
            m_epc.MouseUp += OnMouseUp;
            // 
            // m_auxonus
            // 
            m_auxonus.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_auxonus.Enabled = false;
            m_auxonus.Font = font;
            m_auxonus.Location = new System.Drawing.Point( 318, 329 );
            m_auxonus.MaxLength = 15;
            m_auxonus.Name = "m_auxonus";
            m_auxonus.Size = new System.Drawing.Size( 100, 24 );
            m_auxonus.TabIndex = 0;
            m_auxonus.Visible = false;
            m_auxonus.GotFocus += OnGotFocus;
            m_auxonus.KeyUp += OnKeyUp;
            m_auxonus.Leave += OnLeave;
            m_auxonus.LostFocus += OnLostFocus;
            m_auxonus.MouseUp += OnMouseUp;
            // 
            // m_auxonusLabel
            // 
            m_auxonusLabel.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_auxonusLabel.AutoSize = true;
            m_auxonusLabel.Enabled = false;
            m_auxonusLabel.Location = new System.Drawing.Point( 318, 356 );
            m_auxonusLabel.Name = "m_auxonusLabel";
            m_auxonusLabel.Size = new System.Drawing.Size( 90, 15 );
            m_auxonusLabel.TabIndex = 5;
            m_auxonusLabel.Text = "Auxilliary OnUs";
            // 
            // m_epcLabel
            // 
            m_epcLabel.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_epcLabel.AutoSize = true;
            m_epcLabel.Enabled = false;
            m_epcLabel.Location = new System.Drawing.Point( 424, 356 );
            m_epcLabel.Name = "m_epcLabel";
            m_epcLabel.Size = new System.Drawing.Size( 26, 15 );
            m_epcLabel.TabIndex = 6;
            m_epcLabel.Text = "Epc";
            // 
            // m_routeNumberLabel
            // 
            m_routeNumberLabel.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_routeNumberLabel.AutoSize = true;
            m_routeNumberLabel.Enabled = false;
            m_routeNumberLabel.Location = new System.Drawing.Point( 452, 356 );
            m_routeNumberLabel.Name = "m_routeNumberLabel";
            m_routeNumberLabel.Size = new System.Drawing.Size( 79, 15 );
            m_routeNumberLabel.TabIndex = 7;
            m_routeNumberLabel.Text = "Route Number";
            // 
            // m_onusLabel
            // 
            m_onusLabel.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_onusLabel.AutoSize = true;
            m_onusLabel.Enabled = false;
            m_onusLabel.Location = new System.Drawing.Point( 558, 356 );
            m_onusLabel.Name = "m_onusLabel";
            m_onusLabel.Size = new System.Drawing.Size( 35, 15 );
            m_onusLabel.TabIndex = 8;
            m_onusLabel.Text = "OnUs";
            // 
            // m_amountLabel
            // 
            m_amountLabel.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
            m_amountLabel.AutoSize = true;
            m_amountLabel.Enabled = false;
            m_amountLabel.Location = new System.Drawing.Point( 664, 356 );
            m_amountLabel.Name = "m_amountLabel";
            m_amountLabel.Size = new System.Drawing.Size( 45, 15 );
            m_amountLabel.TabIndex = 9;
            m_amountLabel.Text = "Amount";
            // 
            // m_A1
            // 
            m_A1.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            m_A1.AutoSize = true;
            m_A1.Location = new System.Drawing.Point( 138, 416 );
            m_A1.Name = "m_A1";
            m_A1.Size = new System.Drawing.Size( 26, 15 );
            m_A1.TabIndex = 11;
            m_A1.Text = "A ->";
            m_A1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            m_A1.Enabled = false;
            // 
            // m_A2
            // 
            m_A2.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            m_A2.AutoSize = true;
            m_A2.Font = new System.Drawing.Font( "MICR", 11.25F, FontStyle.Regular, GraphicsUnit.Point,
                                                 ( (byte)( 0 ) ) );
            m_A2.Location = new System.Drawing.Point( 170, 413 );
            m_A2.Name = "m_A2";
            m_A2.Size = new System.Drawing.Size( 18, 15 );
            m_A2.TabIndex = 12;
            m_A2.Text = "A";
            m_A2.Enabled = false;
            // 
            // m_B2
            // 
            m_B2.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            m_B2.AutoSize = true;
            m_B2.Font = new System.Drawing.Font( "MICR", 11.25F, FontStyle.Regular, GraphicsUnit.Point,
                                                 ( (byte)( 0 ) ) );
            m_B2.Location = new System.Drawing.Point( 170, 431 );
            m_B2.Name = "m_B2";
            m_B2.Size = new System.Drawing.Size( 19, 15 );
            m_B2.TabIndex = 14;
            m_B2.Text = "B";
            m_B2.Enabled = false;
            // 
            // m_B1
            // 
            m_B1.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            m_B1.AutoSize = true;
            m_B1.Location = new System.Drawing.Point( 138, 434 );
            m_B1.Name = "m_B1";
            m_B1.Size = new System.Drawing.Size( 25, 15 );
            m_B1.TabIndex = 13;
            m_B1.Text = "B ->";
            m_B1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            m_B1.Enabled = false;
            // 
            // m_D2
            // 
            m_D2.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            m_D2.AutoSize = true;
            m_D2.Font = new System.Drawing.Font( "MICR", 11.25F, FontStyle.Regular, GraphicsUnit.Point,
                                                 ( (byte)( 0 ) ) );
            m_D2.Location = new System.Drawing.Point( 625, 431 );
            m_D2.Name = "m_D2";
            m_D2.Size = new System.Drawing.Size( 19, 15 );
            m_D2.TabIndex = 18;
            m_D2.Text = "D";
            m_D2.Enabled = false;
            // 
            // m_D1
            // 
            m_D1.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            m_D1.AutoSize = true;
            m_D1.Location = new System.Drawing.Point( 593, 434 );
            m_D1.Name = "m_D1";
            m_D1.Size = new System.Drawing.Size( 26, 15 );
            m_D1.TabIndex = 17;
            m_D1.Text = "D ->";
            m_D1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            m_D1.Enabled = false;
            // 
            // m_C2
            // 
            m_C2.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            m_C2.AutoSize = true;
            m_C2.Font = new System.Drawing.Font( "MICR", 11.25F, FontStyle.Regular, GraphicsUnit.Point,
                                                 ( (byte)( 0 ) ) );
            m_C2.Location = new System.Drawing.Point( 625, 413 );
            m_C2.Name = "m_C2";
            m_C2.Size = new System.Drawing.Size( 18, 15 );
            m_C2.TabIndex = 16;
            m_C2.Text = "C";
            m_C2.Enabled = false;
            // 
            // m_C1
            // 
            m_C1.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            m_C1.AutoSize = true;
            m_C1.Location = new System.Drawing.Point( 593, 416 );
            m_C1.Name = "m_C1";
            m_C1.Size = new System.Drawing.Size( 25, 15 );
            m_C1.TabIndex = 15;
            m_C1.Text = "C ->";
            m_C1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            m_C1.Enabled = false;
            // 
            // m_imageNavigator
            // 
            this.m_imageNavigator.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            this.m_imageNavigator.Enabled = false;
            this.m_imageNavigator.Font = new System.Drawing.Font( "Comic Sans MS", 8.25F, FontStyle.Regular,
                                                                  GraphicsUnit.Point,
                                                                  ( (byte)( 0 ) ) );
            this.m_imageNavigator.Location = new System.Drawing.Point( 196, 413 );
            this.m_imageNavigator.Name = "m_imageNavigator";
            this.m_imageNavigator.SelectedIndex = 0;
            this.m_imageNavigator.Size = new System.Drawing.Size( 391, 40 );
            this.m_imageNavigator.TabIndex = 10;
            // 
            // m_errorCount
            // 
            this.m_errorCount.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            this.m_errorCount.Location = new System.Drawing.Point( 196, 387 );
            this.m_errorCount.Name = "m_errorCount";
            this.m_errorCount.Size = new System.Drawing.Size( 391, 23 );
            this.m_errorCount.TabIndex = 19;
            this.m_errorCount.Text = "NO ERRORS";
            this.m_errorCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_errorCount.Enabled = false;
            // 
            // m_cbErr
            // 
            this.m_cbErr.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom ) ) );
            this.m_cbErr.AutoSize = true;
            this.m_cbErr.Enabled = false;
            this.m_cbErr.Location = new System.Drawing.Point( 667, 424 );
            this.m_cbErr.Name = "m_cbErr";
            this.m_cbErr.Size = new System.Drawing.Size( 86, 19 );
            this.m_cbErr.TabIndex = 20;
            this.m_cbErr.Text = "Errors Only";
            this.m_cbErr.UseVisualStyleBackColor = true;
            this.m_cbErr.CheckedChanged += new System.EventHandler( this.m_cbErr_CheckedChanged );
            // 
            // MicrPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 7F, 15F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.m_cbErr );
            this.Controls.Add( this.m_errorCount );
            this.Controls.Add( this.m_D2 );
            this.Controls.Add( this.m_D1 );
            this.Controls.Add( this.m_C2 );
            this.Controls.Add( this.m_C1 );
            this.Controls.Add( this.m_B2 );
            this.Controls.Add( this.m_B1 );
            this.Controls.Add( this.m_A2 );
            this.Controls.Add( this.m_A1 );
            this.Controls.Add( this.m_amountLabel );
            this.Controls.Add( this.m_onusLabel );
            this.Controls.Add( this.m_routeNumberLabel );
            this.Controls.Add( this.m_epcLabel );
            this.Controls.Add( this.m_auxonusLabel );
            this.Controls.Add( this.m_auxonus );
            this.Controls.Add( this.m_epc );
            this.Controls.Add( this.m_routeNumber );
            this.Controls.Add( this.m_onus );
            this.Controls.Add( this.m_amount );
            this.Controls.Add( this.m_checkImage );
            this.Controls.Add( this.m_imageNavigator );
            this.Font = new System.Drawing.Font( "Comic Sans MS", 8.25F, FontStyle.Regular,
                                                 GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.Name = "MicrPanel";
            this.Size = new System.Drawing.Size( 783, 456 );
            this.VisibleChanged += new System.EventHandler( this.panel_VisibleChanged );
            ( (System.ComponentModel.ISupportInitialize)( this.m_checkImage ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        /// <summary>
        /// Designer-created controls: the picture box shows the check front, five text boxes hold
        /// the MICR fields with matching labels, and this class only enables or disables the
        /// lettered labels.
        /// </summary>
        private PictureBox m_checkImage;
        private TextBox m_amount;
        private TextBox m_onus;
        private TextBox m_routeNumber;
        private TextBox m_epc;
        private TextBox m_auxonus;
        private Label m_auxonusLabel;
        private Label m_epcLabel;
        private Label m_routeNumberLabel;
        private Label m_onusLabel;
        private Label m_amountLabel;
        private Label m_A1;
        private Label m_A2;
        private Label m_B2;
        private Label m_B1;
        private Label m_D2;
        private Label m_D1;
        private Label m_C2;
        private Label m_C1;

        #endregion
    }
}
