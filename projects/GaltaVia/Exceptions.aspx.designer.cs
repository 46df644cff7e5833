public partial class Exceptions
{
    public new global::X9MasterPage Master { get { return (global::X9MasterPage)base.Master; } }
}
