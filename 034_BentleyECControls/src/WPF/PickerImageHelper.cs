/*
 * Fetches icons from the image service by id and turns them into WPF images. Class and schema
 * icons are looked up by the class or schema name. A null class or schema, a missing image or a
 * non-bitmap image gives null.
 */
using System.Windows.Media;
using Bentley.EC.Presentation.Image;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Controls.WPF
{
    /// <summary>The property picker's icons, from the image service, as WPF images.</summary>
    internal class PickerImageHelper
    {
        public ImageSource GetLiteralImage(string imageId)
        {
            // Casting null to RepositoryConnection makes the call bind to the GetImage overload
            // that takes a connection.
            return ToImageSource(ImageServiceFactory.GetService().GetImage((Bentley.ECSystem.Repository.RepositoryConnection)null, new ImageKey(imageId)));
        }

        public ImageSource GetClassImage(IECClass ecClass)
        {
            return ecClass == null ? null : GetLiteralImage(ecClass.Name);
        }

        public ImageSource GetSchemaImage(IECSchema schema)
        {
            return schema == null ? null : GetLiteralImage(schema.Name);
        }

        private static ImageSource ToImageSource(ECImage image)
        {
            System.Drawing.Bitmap bitmap = image == null ? null : image.Image as System.Drawing.Bitmap;
            // ImageHelper.Convert only ever receives a System.Drawing.Bitmap.
            return bitmap == null ? null : ImageHelper.Convert(bitmap);
        }
    }
}
