using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace QuaviTix.Views {

    public partial class MainPage : global::Xamarin.Forms.ContentPage {

        private sealed partial class aq {

            internal object LoadDataTemplate() {
                var item = new Grid {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(10, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The grid gets its own name scope so the name "item" resolves inside each
                // generated template instance and does not clash with names on the page.
                var nameScope = new NameScope();
                NameScope.SetNameScope(item, nameScope);
                ((INameScope)nameScope).RegisterName("item", item);
                // A StyleId that is already set is kept. Only a null one is defaulted to the
                // registered name.
                if (item.StyleId == null)
                    item.StyleId = "item";

                item.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                item.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // Each of the three rows is a fixed 30 units high, so a longer caption or value is
                // not given extra row height.
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

                // The column comes before the row: this call fills column 0, row 0, and the next
                // fills column 1, row 0. Six cells fill the 2×3 grid exactly.
                AddCell(item, 0, 0, "项目总用地面积", 12, "land_area", 12, "平方米", 12);
                AddCell(item, 1, 0, "计划总投资约", 12, "investment", 12, "万元", 12);
                AddCell(item, 0, 1, "共需征收房屋", 12, "total_residents", 12, "户", 12);
                // This cell, and the value in the row below, use size 13 where the others use 12.
                AddCell(item, 1, 1, "建筑面积约", 13, "total_area", 13, "平方米", 13);
                AddCell(item, 0, 2, "其中私房征收", 12, "coll_residential", 13, "户", 12);
                AddCell(item, 1, 2, "单位房屋征收", 12, "coll_non_residential", 12, "户", 12);

                return item;
            }

            private static void AddCell(Grid grid, int column, int row, string caption, double captionSize, string path, double valueSize, string unit, double unitSize) {
                var cell = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Spacing = 0,
                    Margin = new Thickness(3, 0, 0, 0)
                };
                Grid.SetColumn(cell, column);
                Grid.SetRow(cell, row);

                cell.Children.Add(new Image {
                    Source = ImageSource.FromFile("ic_label.png"),
                    Aspect = Aspect.AspectFit,
                    WidthRequest = 8,
                    HeightRequest = 8,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 2, 0)
                });

                cell.Children.Add(new Label {
                    Text = caption,
                    FontSize = captionSize,
                    TextColor = Color.Black
                });

                var value = new Label {
                    FontSize = valueSize,
                    TextColor = Color.Red,
                    FontAttributes = FontAttributes.Bold
                };
                // The path is resolved against the BindingContext inherited from the grid, so each
                // list item shows its own figure.
                value.SetBinding(Label.TextProperty, path);
                cell.Children.Add(value);

                // With Spacing 0, the icon, caption, value and unit read as one run of text.
                cell.Children.Add(new Label {
                    Text = unit,
                    FontSize = unitSize,
                    TextColor = Color.Black
                });

                grid.Children.Add(cell);
            }
        }
    }
}
