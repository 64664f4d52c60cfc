using DevExpress.XtraPrinting;

namespace ServiceTool.Controls
{
  /// <summary>
  /// Used for reporting. Work in progress.
  /// </summary>
  public class AdvancedLink : Link
  {
    /// <summary>
    /// Used for reporting. Work in progress.
    /// </summary>
    private string text;

    /// <summary>
    /// Used for reporting. Work in progress.
    /// </summary>
    private bool follow_with_pagebreak;


    /// <summary>
    /// Text property.
    /// Used for reporting. Work in progress.
    /// </summary>
    public string Text
    {
      get { return( text ); }
      set { text = value; }
    }

    /// <summary>
    /// FollowWithPageBreak property.
    /// Used for reporting. Work in progress.
    /// </summary>
    public bool FollowWithPageBreak
    {
      get { return( follow_with_pagebreak ); }
      set { follow_with_pagebreak = value; }
    }


    /// <summary>
    /// Constructor
    /// </summary>
    public AdvancedLink()
    {
    }
  }
}
