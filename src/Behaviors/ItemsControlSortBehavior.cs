/*
 * Sorts the view of an ItemsControl by the GridView column whose header was clicked. OnAttached
 * hooks the click, OnGridViewColumnClicked works out the property path and direction, and Sort
 * applies them. LastHeader and LastDirection keep the previous click between calls so the next
 * click can toggle.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace SellaVia.WPF.Controlls.Behaviors
{
    /// <summary>
    /// Sorts the ItemsSource default view, or the Items when no ItemsSource is set, by the clicked
    /// GridView column header. A repeated click on the same header flips the direction; a click on
    /// a different header starts ascending.
    /// </summary>
    public class ItemsControlSortBehavior : Behavior<ItemsControl>
    {
        /// <summary>
        /// Null until the first click, so the first click on any header never matches and always
        /// sorts ascending.
        /// </summary>
        public static readonly DependencyProperty LastHeaderProperty =
           DependencyProperty.Register("LastHeader", typeof(GridViewColumnHeader), typeof(ItemsControlSortBehavior), new PropertyMetadata(null));

        public GridViewColumnHeader LastHeader
        {
            get { return (GridViewColumnHeader)GetValue(LastHeaderProperty); }
            set { SetValue(LastHeaderProperty, value); }
        }

        public static readonly DependencyProperty LastDirectionProperty =
           DependencyProperty.Register("LastDirection", typeof(ListSortDirection), typeof(ItemsControlSortBehavior), new PropertyMetadata(ListSortDirection.Ascending));

        public ListSortDirection LastDirection
        {
            get { return (ListSortDirection)GetValue(LastDirectionProperty); }
            set { SetValue(LastDirectionProperty, value); }
        }

        public ItemsControlSortBehavior()
            : base()
        {
        }
        protected override void OnAttached()
        {
            base.OnAttached();
            // Passing true for handledEventsToo lets the behavior receive header clicks even after
            // another handler has marked the routed Click event handled.
            this.AssociatedObject.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(this.OnGridViewColumnClicked), true);
        }
        protected override void OnDetaching()
        {
            // A new delegate over the same instance method compares equal to the one added in
            // OnAttached, so the handler is removed.
            this.AssociatedObject.RemoveHandler(ButtonBase.ClickEvent, new RoutedEventHandler(this.OnGridViewColumnClicked));
            base.OnDetaching();
        }
        protected virtual void OnGridViewColumnClicked(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader clickedElement = e.OriginalSource as GridViewColumnHeader;
            if (clickedElement != null)
            {
                // The Padding header fills the space to the right of the last column and is
                // skipped.
                if (clickedElement.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    // For example, clicking Name sorts ascending, clicking Name again sorts
                    // descending, and then clicking Price sorts ascending.
                    if (clickedElement != LastHeader)
                        direction = ListSortDirection.Ascending;
                    else if (LastDirection == ListSortDirection.Ascending)
                        direction = ListSortDirection.Descending;
                    else
                        direction = ListSortDirection.Ascending;

                    string header = string.Empty;
                    // The path of the column's Binding is used first; without one, the header text
                    // itself is used as the property name.
                    if(clickedElement.Column.DisplayMemberBinding is Binding)
                    {
                        header = ((Binding)clickedElement.Column.DisplayMemberBinding).Path.Path;
                    }
                    else
                        header = clickedElement.Column.Header as string;

                    this.Sort(this.AssociatedObject.ItemsSource ?? this.AssociatedObject.Items, header, direction);
                    LastHeader = clickedElement;
                    LastDirection = direction;
                }
            }
        }
        protected virtual void Sort(object source, string sortBy, ListSortDirection direction)
        {
            // Clearing first leaves a single sort description, so a new column replaces the
            // previous sort instead of adding a second key.
            var collView = CollectionViewSource.GetDefaultView(source);
            collView.SortDescriptions.Clear();

            SortDescription newSort = new SortDescription(sortBy, direction);
            collView.SortDescriptions.Add(newSort);
            collView.Refresh();
        }
    }
}
