using GalaSoft.MvvmLight;
using VelnoNor.FifaTracker;
using VelnoNor.FifaTracker.Utilities;

namespace ScoreTracker.FifaClient.ViewModels
{
    /// <summary>
    /// Radio-button bindings for the default console. Each setter selects its own console when
    /// checked and ignores the false written when another button is checked.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        public bool IsXboxDefault
        {
            // Compares by Id and not by reference, so an equal console loaded from storage still
            // matches.
            get { return Model.AppSettings.PreferredConsole.Id == Consoles.XBox360.Id; }
            set { if (value) Model.AppSettings.PreferredConsole = Consoles.XBox360; }
        }

        public bool IsPs3Default
        {
            get { return Model.AppSettings.PreferredConsole.Id == Consoles.Ps3.Id; }
            set { if (value) Model.AppSettings.PreferredConsole = Consoles.Ps3; }
        }
        public bool IsPcDefault
        {
            get { return Model.AppSettings.PreferredConsole.Id == Consoles.PC.Id; }
            set { if (value) Model.AppSettings.PreferredConsole = Consoles.PC; }
        }

    }
}
