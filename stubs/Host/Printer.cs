// Stands in for the phone's display: the renderers' view of the current screen, printed as text —
// tab bar, title, then the visible labels, buttons, fields, images, web views, list rows, map markers.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using InputCheckBox = Plugin.InputKit.Shared.Controls.CheckBox;
using Rg.Plugins.Popup.Services;
using Map = Syncfusion.SfMaps.XForms.SfMaps;
using MapMarker = Syncfusion.SfMaps.XForms.MapMarker;
using Xamarin.Forms;
using static System.FormattableString;

namespace CyreDor.Host
{
    internal static class Printer
    {
        // The views a carousel's renderer made for its items.
        private static readonly ConditionalWeakTable<CarouselView, Dictionary<object, View>> Realized =
            new ConditionalWeakTable<CarouselView, Dictionary<object, View>>();

        public static string Print(Page top)
        {
            var lines = new List<string>();
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup == null && top is TabbedPage tabs)
                lines.Add("tabs: " + string.Join(" | ", tabs.Children.Select(t => t == tabs.CurrentPage ? $"[{t.Title}]" : t.Title)));
            var page = (Page)popup ?? Phone.Chain(top).Last();
            if (popup != null)
                lines.Add("popup:");
            else if (page.Parent is NavigationPage && NavigationPage.GetHasNavigationBar(page))
            {
                if (!string.IsNullOrEmpty(page.Title))
                    lines.Add("title: " + page.Title);
                if (NavigationPage.GetTitleView(page) is View titleView)
                    Walk(titleView, lines);
            }
            Walk(page, lines);
            return string.Concat(lines.Select(line => line + "\n"));
        }

        private static void Walk(Element element, List<string> lines)
        {
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity == 0))
                return;
            switch (element)
            {
                case Label label:
                    Add(lines, label.FormattedText?.ToString() ?? label.Text);
                    return;
                case Button button:
                    lines.Add($"[{button.Text}]");
                    return;
                case ImageButton button:
                    lines.Add($"[btn {Source(button.Source)}]");
                    return;
                case InputView input:
                    lines.Add(string.IsNullOrEmpty(input.Text) ? $"[entry ({input.Placeholder})]" : $"[entry {input.Text}]");
                    return;
                case InputCheckBox box:
                    lines.Add((box.IsChecked ? "[x] " : "[ ] ") + box.Text);
                    return;
                case Image image:
                    if (image.Source != null)
                        lines.Add($"[img {Source(image.Source)}]");
                    return;
                case WebView web:
                    lines.Add($"[web {(web.Source as UrlWebViewSource)?.Url ?? "html"}]");
                    return;
                case ListView list:
                    List(list, lines);
                    return;
                case CarouselView carousel:
                    Carousel(carousel, lines);
                    return;
                case Map map:
                    var center = map.Layers.FirstOrDefault()?.GeoCoordinates ?? default;
                    lines.Add(Invariant($"[map zoom {map.ZoomLevel} at {center.X:0.####},{center.Y:0.####}]"));
                    foreach (var marker in map.Layers.SelectMany(l => l.Markers))
                        lines.Add($"marker {marker.Label} {marker.Latitude},{marker.Longitude}" + (marker.GetType() == typeof(MapMarker) ? "" : $" ({marker.GetType().Name})"));
                    return;
            }
            // Children are walked without any check of bounds, clipping or scroll offset, so
            // content laid out beyond the screen still prints, whereas a real screen shows only
            // what lies inside its viewport.
            foreach (var child in element.LogicalChildren)
                Walk(child, lines);
        }

        // One line per row, built from the item template with the item as binding context.
        private static void List(ListView list, List<string> lines)
        {
            if (list.HeaderElement != null)
                Walk(list.HeaderElement, lines);
            // Every templated row prints here, while a real ListView draws only the rows that fit
            // its height, so a long list gives more lines than the phone would show.
            for (var i = 0; i < list.TemplatedItems.Count; i++)
            {
                var cell = list.TemplatedItems[i];
                var row = new List<string>();
                if (cell is ViewCell viewCell)
                    Walk(viewCell.View, row);
                else if (cell is TextCell textCell)
                {
                    Add(row, textCell.Text);
                    Add(row, textCell.Detail);
                }
                lines.Add("- " + (row.Count > 0 ? string.Join(" | ", row) : $"[{((cell as ViewCell)?.View ?? (Element)cell).GetType().Name}]"));
            }
            if (list.FooterElement != null)
                Walk(list.FooterElement, lines);
        }

        // The item in view, made from the item template as the renderer does.
        private static void Carousel(CarouselView carousel, List<string> lines)
        {
            var items = carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0 || carousel.ItemTemplate == null)
                return;
            var item = items[System.Math.Clamp(carousel.Position, 0, items.Count - 1)];
            var views = Realized.GetOrCreateValue(carousel);
            // A view made for an item is kept and reused for as long as the carousel lives,
            // whereas the Android renderer recycles item views, so view state here survives paging
            // away and back.
            if (!views.TryGetValue(item, out var view))
            {
                var template = carousel.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, carousel) : carousel.ItemTemplate;
                views[item] = view = (View)template.CreateContent();
                view.BindingContext = item;
                carousel.AddLogicalChild(view);
            }
            lines.Add(Invariant($"carousel {items.IndexOf(item) + 1}/{items.Count}:"));
            Walk(view, lines);
        }

        private static void Add(List<string> lines, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
                lines.Add(text.Replace('\n', ' ').Trim());
        }

        private static string Source(ImageSource source) => source switch
        {
            UriImageSource uri => uri.Uri?.ToString(),
            FileImageSource file => file.File,
            _ => source?.GetType().Name,
        };
    }
}
