/*
 * Hosts a docked ActiveX web browser and shows either a URL or in-memory text in it. Text given to
 * LoadText or to the TextData, Html and Xml setters is written to a temp file whose extension
 * matches its kind, then shown by setting Url, which navigates the browser and infers Type from
 * the extension. Dispose deletes any temp files the viewer may have written.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;


namespace Bentley.Axe {
	public class HtmlViewer : System.Windows.Forms.UserControl {
		public enum TextType {Html,Xml,Text};

		private AxSHDocVw.AxWebBrowser m_webBrowser;
        private TextType m_type=TextType.Text;
		private string m_tempFileName;
		private string m_url=String.Empty;
		private bool m_isTemp;
		private System.ComponentModel.Container components;

		public HtmlViewer() {            
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// temp file name
			string tempFileName=Path.GetTempFileName();
			// GetTempFileName creates an empty file, which is deleted here so that only its unique
			// base name is kept.
			if (File.Exists(tempFileName)) {
				File.Delete(tempFileName);
			}
			// Keeps the temp folder plus the name without its extension, e.g. <temp>\abc.tmp
			// becomes <temp>\abc, so DisplayTempFile can append .txt, .html or .xml and reuse one
			// file per kind.
			m_tempFileName=Path.Combine(Path.GetTempPath(),Path.GetFileNameWithoutExtension(tempFileName));
			
		}

		private void DisplayTempFile(string data,string extension) {
			string fileName=m_tempFileName+extension;
			TextWriter tw=new StreamWriter(fileName);
			tw.Write(data);
			tw.Flush();
			tw.Close();
			UriBuilder uri=new UriBuilder(System.Uri.UriSchemeFile,null,0,fileName);
			// Setting Url clears m_isTemp, so the flag has to be set after this line; the calling
			// setter then sets Type again.
			Url=uri.Uri.AbsoluteUri;
			m_isTemp=true;
		}

		public void LoadText(string text) {
			// Only spaces, tabs and line feeds are skipped, so text that starts with a carriage
			// return keeps it as its first character and ends up as plain text.
			string trimmedText=text.TrimStart(new char[]{' ','\t','\n'});
			string inputText=trimmedText.Substring(0,Math.Min(5,trimmedText.Length)).ToLower();

			// Compares the first five lowercased characters, e.g. '  <HTML><body>' gives '<html'
			// and is shown as HTML.
			if (inputText=="<html" || inputText=="<body" || inputText=="<head") {
				Html=text;
				return;
			}

			// Other text that starts with '<' and ends with '>' once trailing whitespace is
			// removed, such as '<root/>', is shown as XML; everything else, including empty text,
			// is shown as plain text.
			if (inputText.Length>0 && inputText[0]=='<' && text.TrimEnd(new char[]{' ','\t','\n'}).EndsWith(">")) {
				Xml=text;
				return;
			}

			TextData=text;
		}

		public string TextData {
			set {
				DisplayTempFile(value,".txt");
				m_type=TextType.Text;
			}
		}

		public string Html {
			set {
				DisplayTempFile(value,".html");
				m_type=TextType.Html;
			}
		}

		public string Xml {
			set {
				DisplayTempFile(value,".xml");
				m_type=TextType.Xml;
			}
		}

		public string Url {
			get {
				return m_url;
			}
			set {
				m_url=value;
				object args=null;
				object url=value;
				// HandleNavigateComplete restores the default cursor when the browser raises
				// NavigateComplete2.
				Cursor=Cursors.WaitCursor;
				m_webBrowser.Navigate2(ref url,ref args,ref args,ref args,ref args);
				m_isTemp=false;
				// The URL suffix is matched without regard to case: '.xml' gives Xml, '.htm' or
				// '.html' gives Html, and any other ending gives Text.
				if (m_url.ToLower().EndsWith(".xml")) {
					m_type=TextType.Xml;
				}
				else if (m_url.ToLower().EndsWith(".htm") || m_url.ToLower().EndsWith(".html")) {
					m_type=TextType.Html;
				}
				else {
					m_type=TextType.Text;
				}
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				// remove the temp file
				DeleteTempFile(".html");
				DeleteTempFile(".xml");
				DeleteTempFile(".txt");
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void DeleteTempFile(string extension) {
			try {
				File.Delete(m_tempFileName+extension);
			}
			catch {
				// doesn't matter if the file is still open
			}
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for the Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources=new System.Resources.ResourceManager(typeof(HtmlViewer));
			m_webBrowser = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(m_webBrowser)).BeginInit();
			this.SuspendLayout();
			// webBrowser
			m_webBrowser.AllowDrop = true;
			m_webBrowser.CausesValidation = false;
			m_webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			m_webBrowser.Enabled = true;
			m_webBrowser.Location = new System.Drawing.Point(0, 0);
			m_webBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_webBrowser.OcxState")));
			m_webBrowser.Size = new System.Drawing.Size(640, 480);
			m_webBrowser.TabIndex = 0;
			m_webBrowser.TabStop = false;
			m_webBrowser.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.HandleNavigateComplete);
			// HtmlViewer
			this.Controls.Add(m_webBrowser);
			this.Name = "HtmlViewer";
			this.Size = new System.Drawing.Size(640, 480);
			((System.ComponentModel.ISupportInitialize)(m_webBrowser)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void HandleNavigateComplete(object sender,AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e) {
			Cursor=Cursors.Default;
		}

		public void Print() {
			try {
				object printOptions=null;
				// The browser shows its own print dialog, and any exception from the command is
				// swallowed.
				m_webBrowser.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT,SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER,ref printOptions,ref printOptions);
			}
			catch {
				// do nothing
			}
		}

		public void SaveAs() {
			try {
				object printOptions=null;
				m_webBrowser.ExecWB(SHDocVw.OLECMDID.OLECMDID_SAVEAS,SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER,ref printOptions,ref printOptions);
			}
			catch {
				// do nothing
			}
		}



		public bool IsTempFile {
			get {
				return m_isTemp;
			}
		}

		public TextType Type {
			get {
				return m_type;
			}
		}
	}
}
