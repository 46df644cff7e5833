/*
 * Maps a boolean to the app-relative URL of a checked or unchecked image.
 */
namespace UtilityWeb;

public class CheckBoxView {
    public static string ShowCheckImage(bool bln) {
        if (bln) {
            return "~/Images/chkChecked.gif";
        } else {
            return "~/Images/chkUnchecked.gif";
        }
    }
}
