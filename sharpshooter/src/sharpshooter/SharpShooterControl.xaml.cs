/*
 * Code-behind for the WPF user control; the constructor only loads its markup.
 */
using System.Windows.Controls;
namespace SharpShooter
{
  public partial class SharpShooterControl: UserControl
  {
    public SharpShooterControl()
    {
      InitializeComponent();
    }
  }
}
