namespace Bravofen
{
    /// <summary>
    /// Sets a property by name, so a setter can re-run itself on the UI thread through Invoke.
    /// </summary>
    public static class PropertyInvoker
    {
        public delegate void SetPropertyDelegate<T>(object target, string propertyName, T value);

        public static void SetProperty<T>(object target, string propertyName, T value)
        {
            target.GetType().GetProperty(propertyName).SetValue(target, value, null);
        }
    }
}
