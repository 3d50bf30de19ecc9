using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Deployment
{
  /// <summary>
  /// Löös button met plaatje erachter
  /// </summary>
  public class PictureButton : UserControl
  {
    /// <summary>
    /// Set on mouse enter and cleared on leave; OnPaint reads it to choose between HoverImage and
    /// Image.
    /// </summary>
    private bool hover;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// initialize control
    /// </summary>
    public PictureButton()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Image that is shown normally.
    /// </summary>
    [System.ComponentModel.Description("Image that is shown normally.")]
    [System.ComponentModel.Category("Appearance")]
    public Image Image { get; set; }


    /// <summary>
    /// Image that is shown when the mouse hovers over the button.
    /// </summary>
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.Description("Image that is shown when the mouse hovers over the button.")]
    public Image HoverImage { get; set; }

    /// <summary>
    /// Changes the image (if set) and invalidates the control when the mouse enters the control.
    /// </summary>
    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
      hover = true;
      Cursor = Cursors.Hand;
      // Forces a repaint so OnPaint draws the other image right away instead of at the next
      // unrelated repaint.
      Invalidate();
    }

    /// <summary>
    /// Changes the image (if set) and invalidates the control when the mouse leaves the control.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      hover = false;
      Cursor = Cursors.Default;
      Invalidate();
    }

    /// <summary>
    /// Paints the control using the last set image (HoverImage or Image)
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      // While hovering with no HoverImage set, nothing is drawn; the normal Image is not used as a
      // fallback.
      var image = hover ? HoverImage : Image;
      // The image is stretched to the full control size, so its aspect ratio is not kept.
      if (image != null)
        e.Graphics.DrawImage(image, 0, 0, Width, Height);

    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      SuspendLayout();
      //
      // PictureButton
      //
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Name = "PictureButton";
      ResumeLayout(false);
    }
    #endregion
  }
}
