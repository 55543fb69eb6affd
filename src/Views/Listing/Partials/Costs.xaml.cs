/*
 * Shows a listing's costs and incomes as rows of labels built in code whenever the view's binding
 * context changes. The handler takes the context as a ListingDetailViewModel, keeps it in a field,
 * and only goes on when it and its Listing are present. Expenses then fills the expenses container
 * with one three-row grid per cost detail, followed by a totals grid. Incomes fills the incomes
 * container the same way but adds no totals. Both methods read the field, so they must run after
 * it has been set.
 */
using CyreDor.Models.Api;
using CyreDor.Resources;
using CyreDor.ViewModels.Listing;
using ReactiveUI.XamForms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyreDor.Views.Listing.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Costs : ContentView
    {
        /// <summary>
        /// Holds the last context that cast to ListingDetailViewModel. Expenses and Incomes
        /// dereference it and its Listing without checking, so they are called only after those
        /// null checks pass.
        /// </summary>
        ListingDetailViewModel Viewmodel;

        public Costs()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // An `as` cast gives null for any other context type, and that case returns early
            // without building anything.
            Viewmodel = BindingContext as ListingDetailViewModel;
            if (Viewmodel == null || Viewmodel.Listing == null)
            {
                return;
            }

            Expenses();
            Incomes();
        }

        /// <summary>
        /// A null CostDetails list skips both the item rows and the totals grid. An empty list
        /// still builds the totals grid, because Sum over no items gives zero.
        /// </summary>
        void Expenses()
        {
            if (Viewmodel.Listing.CostDetails == null)
            {
                return;
            }

            foreach (ListingCostDetail costDetail in Viewmodel.Listing.CostDetails)
            {
                // Each item's grid is laid out the same way: row 0 holds the name in column 0, and
                // rows 1 and 2 pair a caption in column 0 with its value in column 1.
                Grid grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Star }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    Padding = new Thickness(0, 10, 0, 10)
                };

                Label nameTxt = new Label
                {
                    Style = (Style)Application.Current.Resources["H3"],
                    Text = costDetail.Name,
                    Margin = new Thickness(0, 0, 0, 10)
                };

                // Monthly and Annually are shown as given, while the totals below come from the
                // Raw fields. The row text is therefore never parsed or summed.
                Label monthlyTxt = new Label
                {
                    Style = (Style)Application.Current.Resources["default"],
                    Text = costDetail.Monthly,
                };

                Label annuallyTxt = new Label
                {
                    Style = (Style)Application.Current.Resources["default"],
                    Text = costDetail.Annually,
                };

                grid.Children.Add(nameTxt, 0, 0);
                // Style lookups index Application.Current.Resources by key, so the "H3", "H2" and
                // "default" keys must exist in the application resources.
                grid.Children.Add(new Label { Text = Strings.ListingDetail_Costs_Monthly, Style = (Style)Application.Current.Resources["default"] }, 0, 1);
                grid.Children.Add(monthlyTxt, 1, 1);
                grid.Children.Add(new Label { Text = Strings.ListingDetail_Costs_Annual, Style = (Style)Application.Current.Resources["default"] }, 0, 2);
                grid.Children.Add(annuallyTxt, 1, 2);

                expenses.Children.Add(grid);
            }

            // The C format uses the current culture. For example, RawMonthly values 100 and 250
            // give 350, which shows as "$350.00" under en-US.
            var monthlySum = String.Format("{0:C}", Viewmodel.Listing.CostDetails.Sum(x => x.RawMonthly));
            var annuallySum = String.Format("{0:C}", Viewmodel.Listing.CostDetails.Sum(x => x.RawAnnually));

            Grid totalGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Padding = new Thickness(0, 20, 0, 20)
            };

            var totalCostsTxt = new Label
            {
                Text = Strings.ListingDetail_Costs_TotalKnownCost,
                Style = (Style)Application.Current.Resources["H2"],
                Margin = new Thickness(0, 0, 0, 10)
            };

            // The header is first placed in column 0. The span set next lets it stretch across
            // both columns of the totals grid.
            totalGrid.Children.Add(totalCostsTxt, 0, 0);
            Grid.SetColumnSpan(totalCostsTxt, 2);

            totalGrid.Children.Add(new Label { Text = Strings.ListingDetail_Costs_Monthly, Style = (Style)Application.Current.Resources["default"] }, 0, 1);
            totalGrid.Children.Add(new Label { Text = monthlySum, Style = (Style)Application.Current.Resources["default"] }, 1, 1);
            totalGrid.Children.Add(new Label { Text = Strings.ListingDetail_Costs_Annual, Style = (Style)Application.Current.Resources["default"] }, 0, 2);
            totalGrid.Children.Add(new Label { Text = annuallySum, Style = (Style)Application.Current.Resources["default"] }, 1, 2);

            expenses.Children.Add(totalGrid);
        }

        /// <summary>
        /// The incomes container is made visible only when IncomeDetails is not null. Otherwise its
        /// visibility stays as the XAML left it. Income rows have no totals grid.
        /// </summary>
        void Incomes()
        {
            var incomesList = Viewmodel.Listing.IncomeDetails;

            if (incomesList != null)
            {
                incomes.IsVisible = true;

                // The rows mirror the expense layout: the name in row 0, and the monthly and
                // annual captions and values in rows 1 and 2.
                foreach (ListingIncomeDetail incomeDetail in incomesList)
                {
                    Grid grid = new Grid
                    {
                        RowDefinitions =
                        {
                            new RowDefinition { Height = GridLength.Star },
                            new RowDefinition { Height = GridLength.Star },
                            new RowDefinition { Height = GridLength.Star }
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = GridLength.Star },
                            new ColumnDefinition { Width = GridLength.Star }
                        },
                        Padding = new Thickness(0, 10, 0, 10)
                    };

                    Label nameTxt = new Label
                    {
                        Style = (Style)Application.Current.Resources["H3"],
                        Text = incomeDetail.Name,
                        Margin = new Thickness(0, 0, 0, 10)
                    };

                    Label monthlyTxt = new Label
                    {
                        Style = (Style)Application.Current.Resources["default"],
                        Text = incomeDetail.Monthly,
                    };

                    Label annuallyTxt = new Label
                    {
                        Style = (Style)Application.Current.Resources["default"],
                        Text = incomeDetail.Annually,
                    };

                    grid.Children.Add(nameTxt, 0, 0);
                    grid.Children.Add(new Label { Text = Strings.ListingDetail_Costs_Monthly, Style = (Style)Application.Current.Resources["default"] }, 0, 1);
                    grid.Children.Add(monthlyTxt, 1, 1);
                    grid.Children.Add(new Label { Text = Strings.ListingDetail_Costs_Annual, Style = (Style)Application.Current.Resources["default"] }, 0, 2);
                    grid.Children.Add(annuallyTxt, 1, 2);

                    incomes.Children.Add(grid);
                }
            }

        }
    }
}
