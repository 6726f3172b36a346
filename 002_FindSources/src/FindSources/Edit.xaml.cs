namespace FindSources
{
    /// <summary>
    /// AddGroup's window, asking for a new name for the selected group and handing it to the main
    /// window.
    /// </summary>
    public class Edit : AddGroup
    {
        public Edit(MainWindow mainWindow) : base(mainWindow, mainWindow.UpdateGroupNameFromAnyThread)
        {
            Title = "Rename Group";
        }
    }
}
