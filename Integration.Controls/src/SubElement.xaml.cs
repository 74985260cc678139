/*
 * Draws one cell of a tree-style connector column as a WPF user control: an integer flag chooses
 * which of eight named visual elements are visible, and mouse handlers recolor the branch-node
 * shape on hover and press. Assigning UiFlag re-runs EvaluateElementsVisibility, so the flag and
 * the visible elements stay in step. The hover handlers share one saved brush: MouseEnter stores
 * the current fill and MouseLeave puts it back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Integration.Controls
{
    public partial class SubElement : UserControl
    {
        /// <summary>
        /// Brush instances reused by every event: the hover color by MouseEnter and
        /// MouseLeftButtonUp, the press color by MouseLeftButtonDown.
        /// </summary>
        private Brush newMouseEnterBrush = new SolidColorBrush(Colors.LightGray);
        private Brush mouseDownBrush = new SolidColorBrush(Colors.Gray);
        /// <summary>
        /// Fill the branch node had when the pointer last entered; it stays null until the first
        /// MouseEnter, which is why MouseLeave checks it.
        /// </summary>
        private Brush oldMouseEnterBrush;

        /// <summary>
        /// Writing this public field directly changes the stored flag without re-running
        /// EvaluateElementsVisibility, so the elements keep their previous visibility until the
        /// property is set.
        /// </summary>
        public int _uiFlag;
        public int UiFlag
        {
            get { return _uiFlag; }
            // Every assignment re-applies visibility, even when the value is unchanged.
            set {  _uiFlag = value;
                EvaluateElementsVisibility();}
        }
        public SubElement()
        {
            // This must run before the evaluation below, because the evaluation touches the named
            // elements it creates.
            InitializeComponent();
            // The flag is still 0 here, so the fallback branch hides all eight elements.
            EvaluateElementsVisibility();
        }

        /// <summary>
        /// Each branch assigns all eight elements, so nothing shown by an earlier flag survives;
        /// for example, going from 6 to 2 hides the line-down and minus shown by 6 and leaves only
        /// the leaf element visible. Hidden, not Collapsed, is used, so hidden elements keep their
        /// layout space.
        /// </summary>
        private void EvaluateElementsVisibility()
        {
            // Flag 1 shows only the next-sibling element.
            if (_uiFlag == 1)
            {
                IndicatesHasNextSibling.Visibility = System.Windows.Visibility.Visible;
                IndicatesBranchNode.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedLineDown.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedSymbolMinus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesCollapsedSymbolPlus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineUP.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineRight.Visibility = System.Windows.Visibility.Hidden;
                IndicatesLeafNode.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (_uiFlag == 2)//show last leaf
            {
                IndicatesHasNextSibling.Visibility = System.Windows.Visibility.Hidden;
                IndicatesBranchNode.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedLineDown.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedSymbolMinus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesCollapsedSymbolPlus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineUP.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineRight.Visibility = System.Windows.Visibility.Hidden;
                IndicatesLeafNode.Visibility = System.Windows.Visibility.Visible;
            }
            else if (_uiFlag == 3)//show leaf with no sib
            {
                // Flag 3 shows the two parent lines (up and right) and nothing else.
                IndicatesHasNextSibling.Visibility = System.Windows.Visibility.Hidden;
                IndicatesBranchNode.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedLineDown.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedSymbolMinus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesCollapsedSymbolPlus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineUP.Visibility = System.Windows.Visibility.Visible;
                IndicatesHasParentLineRight.Visibility = System.Windows.Visibility.Visible;
                IndicatesLeafNode.Visibility = System.Windows.Visibility.Hidden;
                
            }
            else if (_uiFlag == 4) //show leaf with sib
            {
                // Flag 4 is flag 3 plus the next-sibling element.
                IndicatesHasNextSibling.Visibility = System.Windows.Visibility.Visible;
                IndicatesBranchNode.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedLineDown.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedSymbolMinus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesCollapsedSymbolPlus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineUP.Visibility = System.Windows.Visibility.Visible;
                IndicatesHasParentLineRight.Visibility = System.Windows.Visibility.Visible;
                IndicatesLeafNode.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (_uiFlag == 5) // branch closed
            {
                IndicatesHasNextSibling.Visibility = System.Windows.Visibility.Hidden;
                IndicatesBranchNode.Visibility = System.Windows.Visibility.Visible;
                IndicatesExpandedLineDown.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedSymbolMinus.Visibility = System.Windows.Visibility.Visible;
                IndicatesCollapsedSymbolPlus.Visibility = System.Windows.Visibility.Visible;
                IndicatesHasParentLineUP.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineRight.Visibility = System.Windows.Visibility.Hidden;
                IndicatesLeafNode.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (_uiFlag == 6) // branch open
            {
                // Flag 6 shows the branch node, the line down and the minus symbol.
                IndicatesHasNextSibling.Visibility = System.Windows.Visibility.Hidden;
                IndicatesBranchNode.Visibility = System.Windows.Visibility.Visible;
                IndicatesExpandedLineDown.Visibility = System.Windows.Visibility.Visible;
                IndicatesExpandedSymbolMinus.Visibility = System.Windows.Visibility.Visible;
                IndicatesCollapsedSymbolPlus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineUP.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineRight.Visibility = System.Windows.Visibility.Hidden;
                IndicatesLeafNode.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // Any value outside 1 to 6, including 0 and negative values, hides every element.
                IndicatesHasNextSibling.Visibility = System.Windows.Visibility.Hidden;
                IndicatesBranchNode.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedLineDown.Visibility = System.Windows.Visibility.Hidden;
                IndicatesExpandedSymbolMinus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesCollapsedSymbolPlus.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineUP.Visibility = System.Windows.Visibility.Hidden;
                IndicatesHasParentLineRight.Visibility = System.Windows.Visibility.Hidden;
                IndicatesLeafNode.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void IndicatesBranchNode_MouseEnter(object sender, MouseEventArgs e)
        {
            // Saves the fill before the hover brush replaces it. If this fires again without a
            // MouseLeave in between, the saved value becomes the hover brush itself.
            oldMouseEnterBrush = IndicatesBranchNode.Fill;
            IndicatesBranchNode.Fill = newMouseEnterBrush;
        }

        private void IndicatesBranchNode_MouseLeave(object sender, MouseEventArgs e)
        {
            // Before any MouseEnter there is nothing saved, so the current fill is left alone.
            if (oldMouseEnterBrush != null)
            {
                IndicatesBranchNode.Fill = oldMouseEnterBrush;
            }
        }

        private void IndicatesBranchNode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the press color while the left button is held on the branch node.
            IndicatesBranchNode.Fill = mouseDownBrush;
        }

        private void IndicatesBranchNode_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Goes back to the hover brush rather than the saved fill, because the pointer is
            // still over the shape; the original fill returns only on MouseLeave.
            IndicatesBranchNode.Fill = newMouseEnterBrush;
        }
    }
}
