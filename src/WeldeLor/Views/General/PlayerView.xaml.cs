using WeldeLor.Controls;
using System;
using System.CodeDom.Compiler;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static WeldeLor.Common;

namespace WeldeLor.Views.General{
    [Xamarin.Forms.Internals.Preserve(AllMembers=true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\General\\PlayerView.xaml")]
    public partial class PlayerView : WeldeLor.Controls.PlayerExpander{
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private WeldeLor.Controls.PlayerExpander playerView;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Sharpnado.Tabs.ViewSwitcher Switcher;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.Grid TitleGrid;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.RowDefinition ChannelRowDefinition;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private WeldeLor.Controls.FixedFontSizeLabel ChannelLabel;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private WeldeLor.Controls.FixedFontSizeLabel TitleLabel;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private WeldeLor.Controls.FixedFontSizeLabel ArtistLabel;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private WeldeLor.Controls.FixedFontSizeLabel PositionLabel;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private WeldeLor.Controls.FixedFontSizeLabel LengthSeparatorLabel;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private WeldeLor.Controls.FixedFontSizeLabel LengthLabel;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.Grid slider;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Xamarin.Forms.Grid sliderInner;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Syncfusion.XForms.Border.SfBorder coverArt;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Syncfusion.XForms.Buttons.SfButton backButton;
        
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
