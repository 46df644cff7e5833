using System.Reflection;

[assembly: AssemblyTitle("UtilityWeb")]
[assembly: AssemblyVersion("1.0.0.0")]

// DJGridView's pager images, served by WebResource.axd.
[assembly: System.Web.UI.WebResource("UtilityWeb.Resources.page_first.gif", "image/gif")]
[assembly: System.Web.UI.WebResource("UtilityWeb.Resources.page_first_off.gif", "image/gif")]
[assembly: System.Web.UI.WebResource("UtilityWeb.Resources.page_prev.gif", "image/gif")]
[assembly: System.Web.UI.WebResource("UtilityWeb.Resources.page_prev_off.gif", "image/gif")]
[assembly: System.Web.UI.WebResource("UtilityWeb.Resources.page_next.gif", "image/gif")]
[assembly: System.Web.UI.WebResource("UtilityWeb.Resources.page_next_off.gif", "image/gif")]
[assembly: System.Web.UI.WebResource("UtilityWeb.Resources.page_last.gif", "image/gif")]
[assembly: System.Web.UI.WebResource("UtilityWeb.Resources.page_last_off.gif", "image/gif")]
