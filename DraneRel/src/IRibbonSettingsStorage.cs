namespace DraneRel
{
    /// <summary>
    /// Defines members of components that can be used to save and load Ribbon layout and settings.
    /// </summary>
    public interface IRibbonSettingsStorage
    {
        #region Methods

        /// <summary>
        /// Method invoked when a string value about the Ribbon control must be saved.
        /// </summary>
        /// <param name="key">The name of the value to save.</param>
        /// <param name="value">The value to save.</param>
        void SaveStringValue(string key, string value);

        /// <summary>
        /// Method invoked when a string value about the Ribbon control must be loaded.
        /// </summary>
        /// <param name="key">The name of the value to load.</param>
        /// <param name="defaultValue">The value to used when the value can not be found.</param>
        /// <returns>The loaded value, or the specified default value when the value can not be found.</returns>
        string LoadStringValue(string key, string defaultValue);

        /// <summary>
        /// Method invoked when a boolean value about the Ribbon control must be saved.
        /// </summary>
        /// <param name="keyName">The name of the value to save.</param>
        /// <param name="value">The value to save.</param>
        void SaveBooleanValue(string keyName, bool value);

        /// <summary>
        /// Method invoked when a boolean value about the Ribbon control must be loaded.
        /// </summary>
        /// <param name="keyName">The name of the value to load.</param>
        /// <param name="defaultValue">The value to used when the value can not be found.</param>
        /// <returns>The loaded value, or the specified default value when the value can not be found.</returns>
        bool LoadBooleanValue(string keyName, bool defaultValue);

        /// <summary>
        /// Method invoked when an integer value about the Ribbon control must be saved.
        /// </summary>
        /// <param name="keyName">The name of the value to save.</param>
        /// <param name="value">The value to save.</param>
        void SaveIntValue(string keyName, int value);

        /// <summary>
        /// Method invoked when an integer value about the Ribbon control must be loaded.
        /// </summary>
        /// <param name="keyName">The name of the value to load.</param>
        /// <param name="defaultValue">The value to used when the value can not be found.</param>
        /// <returns>The loaded value, or the specified default value when the value can not be found.</returns>
        int LoadIntValue(string keyName, int defaultValue);
        #endregion Methods
    }
}
