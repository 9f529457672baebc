// Stand-in for the native DVD creator AlnoZa.DVSDVDVideoCreater: its wizards, which lay out the DVD that
// CDVDCreaterClass.Save writes (one movie played at once, or several movies behind a menu).
namespace AlnoZa.DVSDVDVideoCreater
{
    public interface IWizardDVDBase
    {
        /// <summary>Applies the wizard's layout to its creator.</summary>
        void Apply();

        void Close();
    }

    public class CWizardOneMovieClass : IWizardDVDBase
    {
        private CDVDCreaterClass creater;

        internal CWizardOneMovieClass(CDVDCreaterClass creater)
        {
            this.creater = creater;
        }

        public void Apply()
        {
            creater.WithMenu = false;
        }

        public void Close()
        {
            creater = null;
        }
    }

    public class CWizardMenuClass : IWizardDVDBase
    {
        private CDVDCreaterClass creater;

        internal CWizardMenuClass(CDVDCreaterClass creater)
        {
            this.creater = creater;
        }

        public void Apply()
        {
            creater.WithMenu = true;
        }

        public void Close()
        {
            creater = null;
        }
    }
}
