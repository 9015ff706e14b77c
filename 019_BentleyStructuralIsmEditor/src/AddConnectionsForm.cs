/*
 * Dialog that asks for a non-negative tolerance: the caller sets Units, Prompt and Caption, and
 * after OK reads Tolerance, which the text box's Validating handler parses and checks.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor
{
public partial class AddConnectionsForm : Form
{

  /// <summary>
  /// Holds the last parsed value; it stays 0 until validation has run once.
  /// </summary>
  private double m_toleranceDouble;

  public double Tolerance
  {
    get
    {
      return m_toleranceDouble;
    }
  }

  public string Units
  { 
    get
    {
      return m_unitsLabel.Text;
    }
    set
    {
      m_unitsLabel.Text = value; 
    }
  }

  public string Prompt
  { 
    get
    {
      return m_prompt.Text;
    }
    set
    {
      m_prompt.Text = value; 
    }
  }

  public string Caption
  { 
    get
    {
      return Text;
    }
    set
    {
      Text = value;
    }
  }

  public AddConnectionsForm()
  {
    InitializeComponent();
  }

  /// <summary>
  /// Setting e.Cancel keeps focus in the text box until the entry passes; the Cancel button does
  /// not trigger this check.
  /// </summary>
  protected void ValidateTolerance(object sender,
                                   System.ComponentModel.CancelEventArgs e)
  {
    try
    {
      // Parses with the current culture's number format.
      m_toleranceDouble = double.Parse(m_tolerance.Text);
      e.Cancel = false;
      if (m_toleranceDouble < 0.0)
      {
        MessageBox.Show("Tolerance value must be non-negative.");
        e.Cancel = true;
      }
    }
    catch (Exception)
    {
      MessageBox.Show("Tolerance value must be a number.");
      e.Cancel = true;
    }
  }

} // End class

} // end namespace
