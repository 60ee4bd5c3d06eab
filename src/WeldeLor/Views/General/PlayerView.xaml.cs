using WeldeLor.Controls;
using System;
using System.CodeDom.Compiler;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General{
    [Xamarin.Forms.Internals.Preserve(AllMembers=true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerView : WeldeLor.Controls.PlayerExpander{
        
        public PlayerView(){
            InitializeComponent();
            
            // The inner slider is kept square, sized by whichever is the smallest between the width and the height.
            // If the Width is larger, the height defines everything.
            slider.SizeChanged += Slider_SizeChanged;
        }
        ~PlayerView(){
          slider.SizeChanged -= Slider_SizeChanged;
        }
        private void Slider_SizeChanged(object sender, EventArgs e)
        {
          if (slider.Width > slider.Height){
              sliderInner.HeightRequest = slider.Height;
              sliderInner.WidthRequest = slider.Height;
          }else{
              sliderInner.HeightRequest = slider.Width;
              sliderInner.WidthRequest = slider.Width;
          }
        }
    }
}
