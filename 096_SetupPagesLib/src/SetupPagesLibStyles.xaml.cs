/*
 * Handles a configure button defined in a style resource. It finds the companion product whose
 * CheckBoxContent matches the button's item and looks up that item's secondary sequence in the
 * layout settings by name. It then updates the progress page's items for that sequence and moves
 * to the next page.
 */
namespace SetupPagesLib
{
    using System.Windows;
    using System.Windows.Controls;
    using WixInstallBA;

    public partial class SetupPagesLibStyles : ResourceDictionary
    {
        public void Button_ClickConfigureSelectedProduct(object sender, RoutedEventArgs e)
        {
            // The sender must be a Button whose DataContext is a CompanionProductViewModel,
            // because item is used below without a null check.
            var button = sender as Button;
            var item = button.DataContext as CompanionProductViewModel;

            foreach (CompanionProductViewModel x in WixInstallBA.SetupViewModel.CompanionProductsList)
            {
                // Only the first match counts, and the loop ends there whether or not a sequence
                // was found. An empty or unknown SecSeqName changes nothing.
                if (x.CheckBoxContent == item.CheckBoxContent)
                {
                    if (!string.IsNullOrEmpty(item.SecSeqName))
                    {
                        var secSeq = WixInstallBA.SetupModel.LayoutSettings.SecondarySequences.Find(scSeq => scSeq.Action == item.SecSeqName);
                        if (secSeq != null)
                        {
                            // upodate progress page menueItem as required
                            WixInstallBA.SetupView.UpdateSecondaryProductUISequenceItems(secSeq);

                            // navigate directly to progressPage
                            WixInstallBA.SetupView.ButtonClick_PageChangeNext(sender, e);
                        }
                    }

                    break;
                }
            }
        }
    }
}
