/*
 * A CollectionView that sets its own height from a count of its children and a bindable row
 * height. It also runs the remaining-items command when a separately assigned ScrollView is
 * scrolled to its bottom. Each child added or removed changes the count, and UpdateHeight then
 * turns that count into a number of lines to size the view.
 */
using System.ComponentModel;
using Microsoft.Maui.Controls;

namespace ElriTra
{
    public class CustomCollectionView : CollectionView
    {
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(
propertyName: "RowHeight",
returnType: typeof(int),
declaringType: typeof(CustomCollectionView),
defaultValue: default(int), propertyChanged: RowHeightPropertyChanged);

        /// <summary>
        /// Copies bound or styled values into the backing field that RowHeight reads.
        /// </summary>
        private static void RowHeightPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((CustomCollectionView)bindable).RowHeight = (int)newvalue;
        }

        public int RowHeight
        {
            get { return _rowHeight; }
            set
            {
                _rowHeight = value;

            }
        }
        ScrollView _scrollView;
        int _columns = 0;
        int _rowHeight = 0;
        int _items = 0;

        /// <summary>
        /// This converter lets XAML assign a named ScrollView through x:Reference.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(ReferenceTypeConverter))]
        public ScrollView ScrollView
        {

            set
            {
                _scrollView = value;
                _scrollView.Scrolled += _scrollView_Scrolled;

            }
        }
        private void _scrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Example: content 2000 high in an 800 viewport fires the command once ScrollY reaches
            // 1200, and again on each later scroll event at that point.
            if (_scrollView.ContentSize.Height - _scrollView.Height <= e.ScrollY)
            {
                RemainingItemsThresholdReachedCommand?.Execute(RemainingItemsThresholdReachedCommandParameter);
            }
        }

        private void UpdateHeight()
        {

            // The span is read only once, because _columns stays nonzero afterward.
            if (_columns == 0)
            {
                if (ItemsLayout is GridItemsLayout layout)
                {
                    _columns = layout.Span;
                }
                else
                {
                    _columns = 1;
                }
            }

            // Rounds up: 7 items in 3 columns gives 2 + 1 = 3 lines.
            int lines = _items / _columns + (_items % _columns > 0 ? 1 : 0); //calculate lines
            if (_columns <= 5)
            {
                lines = 1;
            }
            // With no row height set, the height requests stay unchanged, but the view is still
            // asked to measure again.
            if (_rowHeight > 0 && lines > 0)
            {

                HeightRequest = _rowHeight * lines;
                MinimumHeightRequest = _rowHeight * lines;
            }
            InvalidateMeasure();


        }
        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            _items++;
            UpdateHeight();
        }
        protected override void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            base.OnChildRemoved(child, oldLogicalIndex);
            _items--;
            UpdateHeight();
        }
    }
}
