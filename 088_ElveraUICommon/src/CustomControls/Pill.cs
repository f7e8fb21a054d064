/*
 * Declares a small WPF control that shows a text label with its own background, corner radius and
 * padding, each stored as a dependency property so the control's markup can bind to them; the
 * constructor loads that markup.
 */
using JetBrains.Annotations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elvera.UI.Common.CustomControls
{
  public partial class Pill
  {
    /// <summary>
    /// Shared default for CornerRadiusProperty: every corner rounded by 2.
    /// </summary>
    private static readonly CornerRadius DefaultCornerRadius = new CornerRadius( 2 );
    /// <summary>
    /// Shared default for PillPaddingProperty: 3 on the left and right, 0 on the top and bottom.
    /// </summary>
    private static readonly Thickness DefaultPadding = new Thickness( 3, 0, 3, 0 );
    
    /// <summary>
    /// No metadata is given, so Text defaults to null.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
      nameof( Text ),
      typeof( string ),
      typeof( Pill ) );
    
    public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
      nameof( CornerRadius ),
      typeof( CornerRadius ),
      typeof( Pill ),
      new PropertyMetadata( DefaultCornerRadius ) );

    /// <summary>
    /// Registered under the name Background, with no default, so it stays null until set.
    /// </summary>
    public static readonly DependencyProperty PillBackgroundProperty = DependencyProperty.Register(
      nameof( Background ),
      typeof( Brush ),
      typeof( Pill ) );

    public static readonly DependencyProperty PillPaddingProperty = DependencyProperty.Register(
      nameof( Padding ),
      typeof( Thickness ),
      typeof( Pill ),
      new PropertyMetadata( DefaultPadding ) );

    public Pill()
    {
      // Builds the element tree from the class's markup.
      InitializeComponent();
    }
    
    [CanBeNull]
    public string Text
    {
      get => ( string ) GetValue( TextProperty );
      set => SetValue( TextProperty, value );
    }
    
    public CornerRadius CornerRadius
    {
      get => ( CornerRadius ) GetValue( CornerRadiusProperty );
      set => SetValue( CornerRadiusProperty, value );
    }
    
    [CanBeNull]
    public Brush Background 
    {
      get => ( Brush ) GetValue( PillBackgroundProperty );
      set => SetValue( PillBackgroundProperty, value );
    }
    
    /// <summary>
    /// Getter returns DefaultPadding until a value is set.
    /// </summary>
    public Thickness Padding
    {
      get => ( Thickness ) GetValue( PillPaddingProperty );
      set => SetValue( PillPaddingProperty, value );
    }
  }
}
