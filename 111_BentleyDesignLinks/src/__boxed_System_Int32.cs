/// <summary>
/// Holds one int in a public field that sharing code can change.
/// </summary>
internal class __boxed_System_Int32
  {
  public int val;
  }
