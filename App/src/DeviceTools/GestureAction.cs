namespace DeviceTools
{
    /// <summary>
    /// What SHRecognizeGesture does once it recognises a gesture.
    /// </summary>
    internal enum GestureAction
    {
        /// <summary>
        /// Return a command instead of posting a message (SHRG_RETURNCMD).
        /// </summary>
        ReturnCommand = 1
    }
}
