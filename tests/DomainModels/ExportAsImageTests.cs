using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Forms;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.Model;
using User = Zenranix.Modeler.Tests.Forms.User;

namespace Zenranix.Modeler.Tests.DomainModels
{
    public class ExportAsImageTests
    {
        /// <summary>
        /// File > Export as Image on an open domain model (ImportExport.ExportAsImage with the
        /// active editor): the file name the user gives gets a PNG of the whole diagram.
        /// </summary>
        [Fact]
        public void ADomainModelIsSavedAsAPngOfItsDiagram()
        {
            ModelerCoreFixture.Start();
            // As the program's start does (ModelerApplicationContext).
            ObjectPainter.Init();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var domainModel = module.DomainModel;
            var customer = new Entity(domainModel, "Customer", new Point(10, 20));
            var order = new Entity(domainModel, "Order", new Point(400, 20));
            domainModel.AddEntity(customer);
            domainModel.AddEntity(order);
            order.AddAssociation(customer, "Order_Customer");
            var path = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N") + ".png");
            try
            {
                using (var host = new GuiHost(project))
                using (var user = new User().On("Export to image", f => User.SaveAs(f, path)))
                {
                    TabbedEditorControl editor = null;
                    host.Gui.CreatedEditor += e => editor = (TabbedEditorControl)e;
                    domainModel.Edit();
                    ImportExport.ExportAsImage(editor);
                    Assert.Equal(0, user.Pending);
                }

                using (var image = Image.FromFile(path))
                {
                    Assert.Equal(ImageFormat.Png, image.RawFormat);
                    Assert.InRange(image.Width, 400, 800);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
