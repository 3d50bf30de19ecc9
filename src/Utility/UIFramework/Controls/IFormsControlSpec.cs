using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Utility.UIFramework.Controls
{
    /// <summary>
    /// The fields a FormsControl shows inside another control (an editor tab, a modal editor, the
    /// properties view), and how it shows them.
    /// </summary>
    public interface IFormsControlSpec
    {
        void CollectControls(FormSpec form);

        FormsControlConfig Config { get; }
    }

    /// <summary>
    /// Base of the control specifications: the default configuration.
    /// </summary>
    public abstract class DefaultControlSpec : IFormsControlSpec
    {
        private readonly FormsControlConfig config = new FormsControlConfig();

        public abstract void CollectControls(FormSpec form);

        public virtual FormsControlConfig Config
        {
            get { return config; }
        }
    }

    /// <summary>
    /// Shows a form object in a FormsControl with the given configuration.
    /// </summary>
    public class FromFormObjectAndConfig : IFormsControlSpec
    {
        public FromFormObjectAndConfig(IFormObject formObject, FormsControlConfig config)
        {
            FormObject = formObject;
            Config = config;
        }

        public IFormObject FormObject { get; private set; }

        public FormsControlConfig Config { get; private set; }

        public void CollectControls(FormSpec form)
        {
            FormObject.CollectControls(form);
        }
    }
}
