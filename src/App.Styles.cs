/*
 * Builds the app-wide resource dictionary: per-platform font names, then named and implicit styles
 * that use them.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace CyreDor
{
	public partial class App : Application
	{
		/// <summary>
		/// Replaces Resources entirely, and the OnPlatform fonts resolve to the running platform's
		/// name when converted to strings.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ResourceDictionary();
			Resources = resources;

			var proximaNova = new OnPlatform<string>
			{
				Platforms =
				{
					new On { Platform = new List<string> { "iOS" }, Value = "ProximaNova-Regular" },
					new On { Platform = new List<string> { "Android" }, Value = "ProximaNova-Regular.otf#ProximaNova-Regular" },
				},
			};
			resources.Add("ProximaNova", proximaNova);

			var proximaNovaLight = new OnPlatform<string>
			{
				Platforms =
				{
					new On { Platform = new List<string> { "iOS" }, Value = "ProximaNova-Light" },
					new On { Platform = new List<string> { "Android" }, Value = "ProximaNova-Light.otf#ProximaNova-Light" },
				},
			};
			resources.Add("ProximaNova-Light", proximaNovaLight);

			var proximaNovaBold = new OnPlatform<string>
			{
				Platforms =
				{
					new On { Platform = new List<string> { "iOS" }, Value = "ProximaNova-Bold" },
					new On { Platform = new List<string> { "Android" }, Value = "ProximaNova-Bold.otf#ProximaNova-Bold" },
				},
			};
			resources.Add("ProximaNova-Bold", proximaNovaBold);

			var proximaNovaSemibold = new OnPlatform<string>
			{
				Platforms =
				{
					new On { Platform = new List<string> { "iOS" }, Value = "ProximaNova-Semibold" },
					new On { Platform = new List<string> { "Android" }, Value = "ProximaNova-Semibold.otf#ProximaNova-Semibold" },
				},
			};
			resources.Add("ProximaNova-Semibold", proximaNovaSemibold);

			string light = proximaNovaLight;
			string bold = proximaNovaBold;
			string semibold = proximaNovaSemibold;

			var green = Color.FromHex("#58bf26");
			var blue = Color.FromHex("#00C6FF");
			var lightBackground = Color.FromHex("#f7f7f7");
			var border = Color.FromHex("#efefef");

			resources.Add(new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = light },
				},
			});

			resources.Add("H1", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = bold },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontSizeProperty, Value = 20d },
				},
			});

			resources.Add("H2", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = bold },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontSizeProperty, Value = 18d },
				},
			});

			resources.Add("H2.5", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = bold },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontSizeProperty, Value = 17d },
				},
			});

			resources.Add("green-H2", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = bold },
					new Setter { Property = Label.TextColorProperty, Value = green },
					new Setter { Property = Label.FontSizeProperty, Value = 18d },
				},
			});

			resources.Add("H3", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = bold },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
				},
			});

			resources.Add("default", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = light },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
				},
			});

			resources.Add("default-green-uppercase", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = bold },
					new Setter { Property = Label.TextColorProperty, Value = green },
					new Setter { Property = Label.FontSizeProperty, Value = 13d },
				},
			});

			resources.Add("default-big", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = light },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontSizeProperty, Value = 20d },
				},
			});

			resources.Add("selectedFilter", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.TextColorProperty, Value = Color.White },
					new Setter { Property = Label.FontSizeProperty, Value = 11d },
				},
			});

			resources.Add("navbar", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontSizeProperty, Value = 12d },
				},
			});

			resources.Add("medium-semibold", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontSizeProperty, Value = 14d },
				},
			});

			resources.Add("medium-light", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = light },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontSizeProperty, Value = 14d },
				},
			});

			resources.Add("carousel", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = bold },
					new Setter { Property = Label.TextColorProperty, Value = Color.White },
					new Setter { Property = Label.FontSizeProperty, Value = 14d },
				},
			});

			resources.Add("blue-small", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = light },
					new Setter { Property = Label.TextColorProperty, Value = blue },
					new Setter { Property = Label.FontSizeProperty, Value = 13d },
				},
			});

			resources.Add("AboutTitleWhite", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = bold },
					new Setter { Property = Label.TextColorProperty, Value = Color.White },
					new Setter { Property = Label.FontSizeProperty, Value = 26d },
				},
			});

			resources.Add("AboutWhite", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.TextColorProperty, Value = Color.White },
					new Setter { Property = Label.FontSizeProperty, Value = 22d },
				},
			});

			resources.Add("ContactContainerFrame", new Style(typeof(Frame))
			{
				Setters =
				{
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = lightBackground },
					new Setter { Property = View.MarginProperty, Value = new Thickness(10) },
					new Setter { Property = Frame.HasShadowProperty, Value = true },
				},
			});

			resources.Add("ContactInfoFrame", new Style(typeof(Frame))
			{
				Setters =
				{
					new Setter { Property = Frame.HasShadowProperty, Value = false },
					new Setter { Property = Frame.BorderColorProperty, Value = border },
					new Setter { Property = View.MarginProperty, Value = new Thickness(0, 5) },
				},
			});

			resources.Add("ContactTitle", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
					new Setter { Property = View.MarginProperty, Value = new Thickness(10) },
				},
			});

			resources.Add("ContactLeft", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
				},
			});

			resources.Add("ContactRight", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
					new Setter { Property = Label.TextColorProperty, Value = green },
				},
			});

			resources.Add("navbarButton", new Style(typeof(Button))
			{
				Setters =
				{
					new Setter { Property = Button.FontFamilyProperty, Value = semibold },
					new Setter { Property = Button.TextColorProperty, Value = green },
					new Setter { Property = Button.FontSizeProperty, Value = 16d },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
				},
			});

			resources.Add("PreviewPrice", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
					new Setter { Property = Label.FontSizeProperty, Value = 20d },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
				},
			});

			resources.Add("PreviewTitle", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
					new Setter { Property = Label.FontSizeProperty, Value = 14d },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
				},
			});

			resources.Add("PreviewLight", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontFamilyProperty, Value = light },
					new Setter { Property = Label.FontSizeProperty, Value = 14d },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
				},
			});

			resources.Add("NavigationPrimary", Color.FromHex("#2196F3"));

			resources.Add(new Style(typeof(NavigationPage))
			{
				Setters =
				{
					new Setter { Property = NavigationPage.BarBackgroundColorProperty, Value = Color.Transparent },
					new Setter { Property = NavigationPage.BarTextColorProperty, Value = Color.Black },
				},
			});

			resources.Add("container", new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(15) },
					new Setter { Property = StackLayout.SpacingProperty, Value = 10d },
				},
			});

			resources.Add("containerFollowedByAds", new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(15, 15, 15, 0) },
					new Setter { Property = StackLayout.SpacingProperty, Value = 10d },
				},
			});

			var selectedFilterPadding = new OnPlatform<Thickness>
			{
				Platforms =
				{
					new On { Platform = new List<string> { "iOS" }, Value = "9, 0, 9, 0" },
					new On { Platform = new List<string> { "Android" }, Value = "10" },
				},
			};

			resources.Add("selectedFilterFrame", new Style(typeof(Frame))
			{
				Setters =
				{
					new Setter { Property = Frame.CornerRadiusProperty, Value = 5f },
					new Setter { Property = Frame.HasShadowProperty, Value = false },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = green },
					new Setter { Property = Layout.PaddingProperty, Value = selectedFilterPadding },
				},
			});

			resources.Add("selectedPartialContainerButton", new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White },
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(15, 20, 15, 0) },
				},
			});

			resources.Add("selectedPartialLabelButton", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = green },
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
				},
			});

			resources.Add("selectedPartialFrameButton", new Style(typeof(Frame))
			{
				Setters =
				{
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(1) },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = green },
					new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 10) },
					new Setter { Property = Frame.HasShadowProperty, Value = false },
				},
			});

			resources.Add("selectedBoxViewButton", new Style(typeof(BoxView))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = border },
				},
			});

			resources.Add("boxViewButton", new Style(typeof(BoxView))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
				},
			});

			resources.Add("partialContainerButton", new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(15, 20, 15, 0) },
				},
			});

			resources.Add("partialLabelButton", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = Label.FontFamilyProperty, Value = semibold },
					new Setter { Property = Label.FontSizeProperty, Value = 16d },
				},
			});

			resources.Add("partialFrameButton", new Style(typeof(Frame))
			{
				Setters =
				{
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0) },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
					new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 10) },
					new Setter { Property = Frame.HasShadowProperty, Value = false },
				},
			});

			resources.Add("separator", new Style(typeof(BoxView))
			{
				Setters =
				{
					new Setter { Property = VisualElement.WidthRequestProperty, Value = 1d },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray },
					new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 10) },
				},
			});
		}
	}
}
