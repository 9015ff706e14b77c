/*
 * A WPF pixel-shader effect with an Input sampler and a BlendTo color passed to the shader, which
 * is loaded from an embedded resource.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;

namespace Bentley.UI.Drawing
{
    [ComVisible(false)]
    public class DisabledBitmapEffect : ShaderEffect
    {
        private static PixelShader s_shader;

        public static readonly DependencyProperty InputProperty =
            ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(DisabledBitmapEffect), 0);
        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public static readonly DependencyProperty BlendToProperty =
            DependencyProperty.Register("BlendTo", typeof(Color), typeof(DisabledBitmapEffect), new UIPropertyMetadata(Colors.White, PixelShaderConstantCallback(0)));
        public Color BlendTo
        {
            get { return (Color)GetValue(BlendToProperty); }
            set { SetValue(BlendToProperty, value); }
        }

        /// <summary>
        /// Loaded once per type and shared by every instance.
        /// </summary>
        static DisabledBitmapEffect()
        {
            s_shader = new PixelShader();
            s_shader.SetStreamSource( typeof( DisabledBitmapEffect ).Assembly.GetManifestResourceStream( "Bentley.UI.DisabledBitmapEffect.ps" ) );
        }

        public DisabledBitmapEffect()
        {
            PixelShader = s_shader;
            // Both calls push the starting values, because the callbacks fire only on change and
            // the default white would otherwise never reach the shader.
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(BlendToProperty);
        }
    }
}
