using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace Bentley.RibbonView.RibbonCustomize.Views
{
    /// <summary>
    /// Text box that accepts dropped icon names, either as plain text or out of resource icon XML.
    /// </summary>
    public class IconNameTextBox : TextBox
    {
        public IconNameTextBox()
            : base()
        {
        }

        protected override void OnDrop(DragEventArgs e)
        {
            string txt = e.Data.GetData("System.String") as string;

            if (string.IsNullOrWhiteSpace(txt))
                return;

            //property editor gets two different messages - one from the icon list and the other from the data node
            //the resource icons come over in xml strings, the command string for the tool only in text
            //if a resource based icon comes over fish it out - 
            if (txt.Contains("MicroStation Resource Icon"))
            {
                try
                {
                    //<sourceinfo IDMvcID="Tools" controlsid="40201" code="2055"><tooldata index="5954503168">false</tooldata>
                    //     <datanode data="MicroStation;2055>40201>"><indexpattern>Tools</indexpattern>
                    //			</datanode></sourceinfo>
                    //"MicroStation;2055>40201>"

                    XmlDocument iconDoc = new XmlDocument();
                    // External entities are not resolved, so loading the dropped XML never fetches
                    // outside content.
                    iconDoc.XmlResolver = null;
                    iconDoc.LoadXml(txt);

                    XmlNode dataNode = iconDoc.SelectSingleNode("*/datanode");
                    if (dataNode != null)
                    {
                        var attr = dataNode.Attributes["data"];
                        if (null != attr)
                        {
                            // For data "MicroStation;2055>40201>" the split gives
                            // ["MicroStation;2055", "40201", ""], and index 1 becomes the text
                            // "40201".
                            var parts = attr.InnerText.Split(new char[] { '>' });

                            if (parts.Length > 0)
                            {
                                // The Length > 0 check does not cover index 1; data without a '>'
                                // throws here, the catch swallows it, and the text stays
                                // unchanged.
                                Text = parts[1];
                                this.Focus();
                                this.CaretIndex = Text.Length;
                                return;         /// succeded here or bust!
                            }
                        }
                    }
                }
                catch { }       /// any problems fall out here, the text stays unchanged
            }
            else
            {
                Text = txt;         /// for some reason this does non unittest friendly string trim off
                this.Focus();
                this.CaretIndex = Text.Length;
            }

        }
    }
}
