/*
 * Models one entry of an Enumeration: a name, a caption held as a multi-language Text, and an
 * optional image identifier. The name sits in a plain field, while the image identifier is kept in
 * an UndoAware wrapper. GridImage and Image turn the identifier into a picture. Check,
 * CollectUsages and CollectTexts report the entry's name, image and caption to the shared
 * Problems, Usages and TextOccurrences collectors. The identifier combines the container's
 * identifier with the current name.
 */
using System;
using System.Drawing;

namespace Zenranix.Modeler.Enumerations
{
    /// <summary>
    /// Represents a value within an <see cref="Enumeration"/> document.
    /// </summary>
    [Zenranix.Modeler.Storage.ModelClass("Enumerations", "EnumerationValue")]
    [Zenranix.Modeler.Common.FocusObject]
    public class EnumerationValue : Zenranix.Modeler.Common.DocumentObject<Enumeration>, Zenranix.Modeler.Common.IIdentifiable, Zenranix.Modeler.Utility.INamedObject, Zenranix.Modeler.Storage.IStorageObject, Zenranix.Modeler.Projects.IHasContext, Zenranix.Modeler.Texts.IHasTexts
    {
        /// <summary>
        /// Static placeholders shared by every value: a blank 16 by 16 bitmap for when no image is
        /// set, and the error resource for an identifier that does not resolve.
        /// </summary>
        private static readonly Bitmap emptyBmp = new Bitmap(16, 16);
        private static readonly Image errorIcon = Properties.Resources.error;

        /// <summary>
        /// This config allows empty names; Check passes it to the name check.
        /// </summary>
        private static readonly Common.NameConfig nameConfig = new Common.NameConfig { AllowEmpty = true };

        private String name;

        /// <summary>
        /// The caption of the enumeration value, used for display purposes while running the model.
        /// </summary>
        private Zenranix.Modeler.Texts.Text captionText;

        /// <summary>
        /// The image icon associated with the enumeration value.
        /// </summary>
        private readonly Zenranix.Modeler.Utility.UndoAware<Zenranix.Modeler.Images.ImageIdentifier> _imageId;

        public EnumerationValue(Enumeration container, String name, String caption)
            : base(container)
        {
            this.name = name;
            // The caption goes through Text's single-caption constructor, so it is stored as the
            // en_US translation; the image identifier starts as null.
            this.captionText = new Zenranix.Modeler.Texts.Text(this, caption);
            this._imageId = new Utility.UndoAware<Images.ImageIdentifier>(this, null);
        }

        [Zenranix.Modeler.Utility.UsedImplicitly]
        private EnumerationValue(Enumeration container)
            : this(container, "", "")
        {
        }

        [Zenranix.Modeler.Storage.ModelProperty("Name")]
        public String Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        [Zenranix.Modeler.Storage.ModelProperty("Caption")]
        public Zenranix.Modeler.Texts.Text CaptionText
        {
            get
            {
                return captionText;
            }
            internal set
            {
                captionText = value;
            }
        }

        public String Caption
        {
            get
            {
                return this.captionText.CurrentText;
            }
            set
            {
                this.captionText.CurrentText = value;
            }
        }

        [Zenranix.Modeler.Storage.ModelProperty("Image")]
        public Zenranix.Modeler.Images.ImageIdentifier ImageId
        {
            get
            {
                return _imageId.Value;
            }
            set
            {
                _imageId.Value = value;
            }
        }

        /// <summary>
        /// Picks one of three images: the blank bitmap when no identifier is set, the resolved
        /// image when Resolve finds one, and the error icon when Resolve returns null.
        /// </summary>
        public Image GridImage
        {
            get
            {
                if (ImageId == null)
                {
                    return emptyBmp;
                }
                Images.MxImage image = Common.IdentifierUtil.Resolve<Images.MxImage>(ImageId, this);
                if (image != null)
                {
                    return image.Image;
                }
                return errorIcon;
            }
        }

        public static Common.NameConfig NameConfig
        {
            get
            {
                return nameConfig;
            }
        }

        public Zenranix.Modeler.Images.MxImage Image
        {
            get
            {
                return Modeler.Common.IdentifierUtil.ApplyResolve<Modeler.Images.MxImage>(ImageId, this);
            }
        }

        public override String ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Joins the container's identifier and the name with a dot; for example, identifier
        /// "Shop.Colors" and name "Red" give "Shop.Colors.Red".
        /// </summary>
        public String ToExpressionString()
        {
            return this.Container.Identifier + "." + Name;
        }

        internal void CollectUsages(Zenranix.Modeler.Common.Usages usages)
        {
            usages.AddUsage(this, ImageId, "");
        }

        /// <summary>
        /// Checks the name against nameConfig, then warns for each checked language whose caption
        /// translation is missing or empty.
        /// </summary>
        internal void Check(Zenranix.Modeler.Common.Problems problems) {
            problems.CheckName(nameConfig, this, Name);
            this.captionText.WarningIfEmpty(problems, this, "Caption", "Empty enumeration value caption");
        }

        public void CollectTexts(Zenranix.Modeler.Texts.TextOccurrences occurrences) {
            occurrences.AddOccurrence(this, this.captionText);
        }

        public override String GetHelpPageName()
        {
            return this.Container.GetHelpPageName();
        }

        /// <summary>
        /// Built anew on every read, so it reflects the current name; code outside this class
        /// reaches it only through the explicit IIdentifiable implementation below.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        private EnumerationValueIdentifier Identifier {
            get {
                return new EnumerationValueIdentifier(this.Container.Identifier, this.Name);
            }
        }

        Common.Identifier Common.IIdentifiable.Identifier {
            get {
                return Identifier;
            }
        }
    }
}
