/*
 * A modal form that collects an email and password, signs in, and records the outcome. Pressing
 * OK, or Enter in the password box, runs the login method. That method builds an ImsLogin from the
 * fields, saves or deletes the stored account and validity values under a per-user registry key
 * according to the checkbox, and closes the form with OK. A rejected login is counted, and the
 * fifth rejection ends the process. ValidateForm runs on every key release and keeps OK and the
 * checkbox disabled while either field is empty. The static helpers work without a form:
 * TestValidity checks a "start~end" interval against the current UTC time, and UpdateValidity
 * writes a validity value to the same key.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Authentication;
using Bentley.IModel.Core.IMSLogin;

namespace Bentley.IModel.Core
    {
	internal class LoginDialog : Form
		{
		const string LOGIN_SERVICE = "https://ims.example/";
		const string PASSWORD_RESET_LINK = "https://ims.example/IMS/Account/PasswordReset";
		const string SIGN_UP_LINK = "https://ims.example/IMS/Registration";
		const string REALM = "https://connect.example/";

		/// <summary>
		/// Title of every message box the dialog shows.
		/// </summary>
		string MessageBoxTitle = IModelApplication.ApplicationName;
		/// <summary>
		/// Subkey under HKEY_CURRENT_USER; both UpdateValidity and HandleStoreCredentialsCheckBox
		/// open it for writing, or create it if absent.
		/// </summary>
		const string REGISTRY_KEY_NAME = "Software\\Bentley\\Desktop i-model SDK";
		const string REGISTRY_ACCOUNT_NAME = "Bentley CONNECT Account";
		const string REGISTRY_VALIDITY_NAME = "Bentley CONNECT Validity";

		/// <summary>
		/// Counts rejected logins for this dialog instance only; a new dialog starts again at zero.
		/// </summary>
		int attemptNumber = 0;

		internal LoginDialog ()
		    {
			InitializeComponent();
            }

        internal static bool SilentLoginToBentleyCONNECT ()
            {
            return false;
            }

        /// <summary>
        /// Expects "start~end". Splitting with a count of 2 keeps any further '~' inside the end
        /// part, which then fails to parse. Text without '~' leaves one element, and the resulting
        /// IndexOutOfRangeException is caught like a parse error, giving false. A null argument
        /// throws from Split, outside the try.
        /// </summary>
        internal static bool TestValidity ( string validity )
            {
            bool isValid = false;
            DateTime currentDateTime = DateTime.UtcNow;

            var splitValidity = validity.Split ( new [] {'~'}, 2 );

            try
                {
                // ToUniversalTime converts parsed local or unspecified times to UTC so they
                // compare correctly with UtcNow; a time already marked UTC is kept.
                var currentTokenStart = DateTime.Parse ( splitValidity [ 0 ] ).ToUniversalTime ();
                var currentTokenEnd = DateTime.Parse ( splitValidity [ 1 ] ).ToUniversalTime ();
                // Both bounds are inclusive: a token counts as valid at exactly its start and at
                // exactly its end. A start later than now makes Compare positive and the result
                // false.
                if ( DateTime.Compare ( currentTokenStart, currentDateTime ) <= 0 && DateTime.Compare ( currentDateTime, currentTokenEnd ) <= 0 )
                    isValid = true;
                }
            catch ( Exception )
                {
                isValid = false;
                }

            return isValid;
            }

        internal static void UpdateValidity ( string encodedValidity )
            {
            // Opened writable, since SetValue on a read-only key throws.
            RegistryKey key = Registry.CurrentUser.OpenSubKey ( REGISTRY_KEY_NAME, true );
            if ( key == null )
                key = Registry.CurrentUser.CreateSubKey ( REGISTRY_KEY_NAME );

            // Overwrites any earlier value; the string is written exactly as passed.
            key.SetValue ( REGISTRY_VALIDITY_NAME, encodedValidity );
            }

        private void LoginToBentleyCONNECT ()
		    {
            try
                {
				// Only InvalidCredentialException is caught below; any other exception propagates
				// to the calling event handler.
				ImsLogin login = new ImsLogin ( new IMSLoginInfo (
														UserNameTextBox.Text,
														PasswordTextBox.Text,
														 new DevIMSConfig (),
														 new Base64EncryptionUtility() ) );

				// The user name is recorded before the stored values are written, and reset to
				// empty on rejection.
				IModelApplication.UserName = UserNameTextBox.Text;

				HandleStoreCredentialsCheckBox ( login );

                // Setting DialogResult on a modal form closes it, so the registry work above must
                // finish first.
                DialogResult = DialogResult.OK;
                }
            catch ( InvalidCredentialException e )
                {
                attemptNumber++;
                IModelApplication.UserName = "";

                // Attempts one to four show the retry message and reselect the email. The fifth
                // raises attemptNumber to 5, fails this test, and exits with code -1.
                if ( 5 > attemptNumber )
					{
                    MessageBox.Show ( string.Format ( "Invalid credentials.  Please try again.\n\nBentley IMS responded with \"{0}\"", e.Message ), MessageBoxTitle );

					UserNameTextBox.SelectAll ();
					UserNameTextBox.Focus ();
					}
				else
					{
					MessageBox.Show ( "Maximum number of attempts reached.\n\nApplication will now close.", MessageBoxTitle );
					System.Environment.Exit ( -1 );
					}
				}
		    }

		private void OkButton_Click ( object sender, EventArgs e )
		    {
			LoginToBentleyCONNECT ();
		    }

	    private void ValidateForm ()
		    {
		    // Unchecking on empty input means the box is clear when the fields are later filled;
		    // re-enabling does not restore an earlier tick.
		    if ( 0 == UserNameTextBox.Text.Length || 0 ==  PasswordTextBox.Text.Length )
			    {
			    OkButton.Enabled = false;
			    StoreCredentialsCheckBox.Enabled = false;
			    StoreCredentialsCheckBox.Checked = false;
			    }
		    else
			    {
			    OkButton.Enabled = true;
			    StoreCredentialsCheckBox.Enabled = true;
			    }
		    }

        private void HandleStoreCredentialsCheckBox ( ImsLogin login )
            {
            RegistryKey key = Registry.CurrentUser.OpenSubKey ( REGISTRY_KEY_NAME, true );
            if ( key == null )
                key = Registry.CurrentUser.CreateSubKey ( REGISTRY_KEY_NAME );

            if ( StoreCredentialsCheckBox.Checked )
                {
                // Both values are read from the ImsLogin fields as they stand after construction.
                key.SetValue ( REGISTRY_ACCOUNT_NAME, login.credentials );
                key.SetValue ( REGISTRY_VALIDITY_NAME, login.validity );
                }
            else
                {
                // Passing false suppresses the exception when a value was never stored.
                key.DeleteValue ( REGISTRY_ACCOUNT_NAME, false );
                key.DeleteValue ( REGISTRY_VALIDITY_NAME, false );
                }
            }

		#region EditBox_Handlers
		private void UserNameTextBox_KeyUp ( object sender, KeyEventArgs e )
		    {
		    ValidateForm ();

            // 13 is the Enter key code; it moves focus to the password box with its text selected.
            if ( 13 == e.KeyValue )
                {
                PasswordTextBox.SelectAll ();
                PasswordTextBox.Focus ();
                }
            }

        private void PasswordTextBox_KeyUp ( object sender, KeyEventArgs e )
            {
            ValidateForm ();

            if ( 13 == e.KeyValue )
				{
				// Enter here submits directly, the same as clicking OK.
				LoginToBentleyCONNECT ();
                }
            }
        #endregion

        #region LinkLabel_Handlers
        private void SignUpLinkLabel_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e )
            {
            SignUpLinkLabel.LinkVisited = true;
            // Process.Start with a web address opens it in the user's default browser.
            System.Diagnostics.Process.Start ( SIGN_UP_LINK );
            }

		private void ForgotPasswordLinkLabel_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e )
			{
			ForgotPasswordLinkLabel.LinkVisited = true;
			System.Diagnostics.Process.Start ( PASSWORD_RESET_LINK );
			}
		#endregion

		protected override void Dispose ( bool disposing )
			{
			if ( disposing && ( components != null ) )
				components.Dispose ();
			base.Dispose ( disposing );
			}

		private void InitializeComponent ()
			{
            InstructionLabel = new System.Windows.Forms.Label();
			UserNameLabel = new System.Windows.Forms.Label();
			UserNameTextBox = new System.Windows.Forms.TextBox();
			PasswordLabel = new System.Windows.Forms.Label();
			PasswordTextBox = new System.Windows.Forms.TextBox();
			OkButton = new System.Windows.Forms.Button();
			LoginCancelButton = new System.Windows.Forms.Button();
			StoreCredentialsCheckBox = new System.Windows.Forms.CheckBox();
            SignUpLinkLabel = new System.Windows.Forms.LinkLabel();
			ForgotPasswordLinkLabel = new System.Windows.Forms.LinkLabel();

			// Layout is suspended while controls are configured and resumed once at the end, so it
			// runs once instead of after every property change.
			this.SuspendLayout();

			// Top, left and right anchors make the label stretch as the form is widened between
			// its minimum and maximum widths.
			InstructionLabel.Anchor = ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right );
			InstructionLabel.Location = new System.Drawing.Point(15, 15);
			InstructionLabel.Name = "InstructionLabel";
			InstructionLabel.Size = new System.Drawing.Size(350, 30);
			InstructionLabel.TabIndex = 0;
			InstructionLabel.Text = "Please enter your Bentley CONNECT credentials.";

			UserNameLabel.Location = new System.Drawing.Point(15, 50);
			UserNameLabel.Name = "UserNameLabel";
			UserNameLabel.Size = new System.Drawing.Size(70, 22);
			UserNameLabel.TabIndex = 1;
			UserNameLabel.Text = "Email :";
			UserNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			UserNameTextBox.Anchor = ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right );
			UserNameTextBox.Location = new System.Drawing.Point(90, 50);
			UserNameTextBox.Name = "UserNameTextBox";
			UserNameTextBox.Size = new System.Drawing.Size(275, 22);
			UserNameTextBox.TabIndex = 2;
			UserNameTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler( this.UserNameTextBox_KeyUp );

			PasswordLabel.Location = new System.Drawing.Point(15, 80);
			PasswordLabel.Name = "PasswordLabel";
			PasswordLabel.Size = new System.Drawing.Size(70, 22);
			PasswordLabel.TabIndex = 3;
			PasswordLabel.Text = "Password :";
			PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			PasswordTextBox.Anchor = ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right );
			PasswordTextBox.Location = new System.Drawing.Point(90, 80);
			PasswordTextBox.Name = "PasswordTextBox";
			PasswordTextBox.Size = new System.Drawing.Size(275, 22);
			PasswordTextBox.TabIndex = 4;
			// Masks typed characters with the system password character.
			PasswordTextBox.UseSystemPasswordChar = true;
			PasswordTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler( this.PasswordTextBox_KeyUp );

			OkButton.Anchor = ( AnchorStyles.Bottom | AnchorStyles.Left );
			// OK and the checkbox start disabled; ValidateForm enables them once both fields have
			// text.
			OkButton.Enabled = false;			
			OkButton.Location = new System.Drawing.Point(65, 175);
			OkButton.Name = "OkButton";
			OkButton.Size = new System.Drawing.Size(100, 25);
			// Tab order runs email (2), password (4), forgot-password link (5), checkbox (6),
			// sign-up link (7), OK (8) and Cancel (9); the labels take the other low numbers.
			OkButton.TabIndex = 8;
			OkButton.Text = "Ok";
			OkButton.UseVisualStyleBackColor = true;
			OkButton.Click += new System.EventHandler( this.OkButton_Click );

			LoginCancelButton.Anchor = ( AnchorStyles.Bottom | AnchorStyles.Right );
			// This DialogResult closes the modal form without code, and the CancelButton
			// assignment below also maps Escape to it.
			LoginCancelButton.DialogResult = DialogResult.Cancel;
			LoginCancelButton.Location = new System.Drawing.Point(215, 175);
			LoginCancelButton.Name = "LoginCancelButton";
			LoginCancelButton.Size = new System.Drawing.Size(100, 25);
			LoginCancelButton.TabIndex = 9;
			LoginCancelButton.Text = "Cancel";
			LoginCancelButton.UseVisualStyleBackColor = true;	
	
			StoreCredentialsCheckBox.Anchor = ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right );
			StoreCredentialsCheckBox.Enabled = false;
			StoreCredentialsCheckBox.Location = new System.Drawing.Point(90, 125);
			StoreCredentialsCheckBox.Name = "StoreCredentialsCheckBox";
			StoreCredentialsCheckBox.Size = new System.Drawing.Size(275, 20);
			StoreCredentialsCheckBox.TabIndex = 6;
			StoreCredentialsCheckBox.Text = "Store credentials on this machine";
			StoreCredentialsCheckBox.UseVisualStyleBackColor = true;
			
			SignUpLinkLabel.Anchor = ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right );
			// Only part of the text is a link: "Not yet registered? " is 20 characters, so start
			// 20 and length 11 cover exactly "Sign up now".
			SignUpLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(20, 11);
			SignUpLinkLabel.Location = new System.Drawing.Point(90, 150);
			SignUpLinkLabel.Name = "SignUpLinkLabel";
			SignUpLinkLabel.Size = new System.Drawing.Size(275, 15);
			SignUpLinkLabel.TabIndex = 7;
			SignUpLinkLabel.TabStop = true;
			SignUpLinkLabel.Text = "Not yet registered? Sign up now";
			SignUpLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			SignUpLinkLabel.UseCompatibleTextRendering = true;
			SignUpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.SignUpLinkLabel_LinkClicked );
			
			ForgotPasswordLinkLabel.Location = new System.Drawing.Point(90, 105);
			ForgotPasswordLinkLabel.Name = "ForgotPasswordLinkLabel";
			ForgotPasswordLinkLabel.Size = new System.Drawing.Size(275, 15);
			ForgotPasswordLinkLabel.TabIndex = 5;
			ForgotPasswordLinkLabel.TabStop = true;
			ForgotPasswordLinkLabel.Text = "Forgot password?";
			ForgotPasswordLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			ForgotPasswordLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.ForgotPasswordLinkLabel_LinkClicked );

			// Controls were laid out against a font unit of 7 by 15; Font scaling resizes them
			// when the form's font measures differently at run time.
			AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = LoginCancelButton;
			ClientSize = new System.Drawing.Size(384, 212);
			Controls.Add( ForgotPasswordLinkLabel );
			Controls.Add( SignUpLinkLabel );
			Controls.Add( StoreCredentialsCheckBox );
			Controls.Add( LoginCancelButton );
			Controls.Add( OkButton );
			Controls.Add( PasswordTextBox );
			Controls.Add( PasswordLabel );
			Controls.Add( UserNameTextBox );
			Controls.Add( UserNameLabel );
			Controls.Add( InstructionLabel );
			Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			MaximizeBox = false;
			// The minimum and maximum heights are both 250, so the form can only be resized in
			// width, from 400 to 1000.
			MaximumSize = new System.Drawing.Size(1000, 250);
			MinimizeBox = false;
			MinimumSize = new System.Drawing.Size(400, 250);
			Name = "LoginDialog";
			Text = "Sign in to Bentley CONNECT";

			ResumeLayout( false );
			PerformLayout();
			}

		#region Variables Declaration

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label InstructionLabel;
		private System.Windows.Forms.Label UserNameLabel;
		private System.Windows.Forms.TextBox UserNameTextBox;
		private System.Windows.Forms.Label PasswordLabel;
		private System.Windows.Forms.TextBox PasswordTextBox;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.Button LoginCancelButton;
		private System.Windows.Forms.CheckBox StoreCredentialsCheckBox;
		private System.Windows.Forms.LinkLabel SignUpLinkLabel;
		private System.Windows.Forms.LinkLabel ForgotPasswordLinkLabel;

		#endregion
		}
    }
