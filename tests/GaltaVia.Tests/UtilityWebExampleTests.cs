/*
 * Loads the example page without signing in and checks the markup its controls render: error
 * summary, menu, lists, confirm script and image buttons. It then posts an amount through the
 * image button and expects the value echoed back in a hidden field.
 */
using System.Collections.Generic;
using Xunit;

// The UtilityWeb example (examples/UtilityWebExample), served by the app's host beside the app.
public class UtilityWebExampleTests
{
    [Fact]
    public void ExamplePage_RendersTheControls_AndPostsOnThroughRemoteFormPost()
    {
        var s = new Site();
        s.Get("/UtilityWebExample/Default.aspx");
        Assert.Contains("<li>DJErrorSummary: an error the page added.</li>", s.Html);
        Assert.Contains("<a class=\"level1 selected\" href=\"Default.aspx\">UtilityWeb example</a>", s.Html);
        Assert.Contains("<li>Red</li><li>Green</li><li>Blue</li>", s.Html);
        Assert.Contains("<option value=\"Blue\">Blue</option>", s.Html);
        Assert.Contains("onclick=\"if (this.checked) { return confirm(&#39;Check it?&#39;)};\"", s.Html);
        Assert.Contains("title=\"Save changes\" onmouseover=\"this.src=&#39;Images/hl/save.gif&#39;\"", s.Html);
        Assert.Contains("src=\"Images/chkChecked.gif\"", s.Html);
        // An image button click posts the button's .x and .y coordinates, which identify it as the
        // control that was clicked.
        s.Post(new Dictionary<string, string> { { "txtAmount", "7" }, { "btnSave.x", "1" }, { "btnSave.y", "1" } });
        Assert.Contains("<input name=\"Posted\" type=\"hidden\" value=\"RemoteFormPost: 7\">", s.Html);
    }
}
