/*
 * A WPF pixel-shader effect that draws its Input brush through a compiled shader read from an
 * embedded resource.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;

namespace Bentley.UI.Drawing
{
	[ComVisible( false )]
	public class DarkGrayBitmapEffect : ShaderEffect
	{
		private static PixelShader s_shader;

		public static readonly DependencyProperty InputProperty = ShaderEffect.RegisterPixelShaderSamplerProperty ("Input", typeof(DarkGrayBitmapEffect), 0 );
		public Brush Input
		{
			get { return (Brush) GetValue( InputProperty ); }
			set { SetValue( InputProperty, value ); }
		}

		/// <summary>
		/// The shader is loaded once per type and shared by every instance.
		/// </summary>
		static DarkGrayBitmapEffect()
		{
			s_shader = new PixelShader();
			s_shader.SetStreamSource( typeof( DarkGrayBitmapEffect ).Assembly.GetManifestResourceStream( "Bentley.UI.DarkGrayBitmapEffect.ps" ) );
		}
    
		public DarkGrayBitmapEffect()
		{
			DdxUvDdyUvRegisterIndex = 0;
			PixelShader = s_shader;
			// Pushes the current Input into sampler register 0, so the shader has it before any
			// later property change.
			UpdateShaderValue( InputProperty );
		}
	}
}
