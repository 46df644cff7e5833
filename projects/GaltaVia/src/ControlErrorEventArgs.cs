using System;

/// <summary>
/// Event argument for communicating with control error
/// </summary>
public class ControlErrorEventArgs : EventArgs
{
    /// <summary>
    /// Leaves Message null.
    /// </summary>
    public ControlErrorEventArgs() : base() { }
    /// <summary>
    /// The parameter is copied into Message unchanged, so null stays null.
    /// </summary>
    public ControlErrorEventArgs(string Message) : base() 
    {
        this.Message = Message;
    }
    public string Message { get; set; }
}
