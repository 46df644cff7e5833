/*
 * Application exception with the usual four constructors; wrapping another exception gives it a
 * fixed apology message with that exception as inner.
 */
namespace UtilityWeb;
using System;

public class PodiumException : Exception {
    public PodiumException() {
    }
    public PodiumException(string message) : base(message) {
    }
    public PodiumException(Exception e) : base("We%27re sorry.  There was a problem with your request: ", e) {
    }
    public PodiumException(string message, Exception innerException) : base(message, innerException) {
    }
}
