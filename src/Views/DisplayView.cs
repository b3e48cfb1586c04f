using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using RemoteApp.Core;

namespace RemoteApp.Views
{
    /// <summary>
    /// Pantalla suelta del equipo controlado. Vive en su propia ventana de Windows
    /// (<see cref="DisplayWindow"/>), con su zoom y su propia barra. Pide su cierre por
    /// <see cref="CloseRequested"/> cuando la sesión acaba o la pantalla deja de existir.
    /// </summary>
    public sealed class DisplayView : UserControl, ISessionTab
    {
        private readonly ViewerSession _session;
        private readonly byte _display;
        private readonly RemoteScreenPanel _panel;
        private readonly Slider _zoom;
        private readonly TextBlock _zoomText;
        private readonly Button _zoomOut;
        private readonly Button _zoomIn;
        private bool _shutDown;

        public DisplayView(ViewerSession session, byte display)
        {
            _session = session;
            _display = display;

            // The panel gets this list before the panel is added to it, so the list only ever
            // holds this one panel.
            var panels = new List<RemoteScreenPanel>();
            _panel = new RemoteScreenPanel(session, display, panels);
            panels.Add(_panel);

            // The slider value is a percentage from 100 to 400 in steps of 25. The panel's zoom is
            // that value divided by 100, so 250 gives a zoom of 2.5.
            _zoom = new Slider { Width = 110, Minimum = 100, Maximum = 400, StepFrequency = 25,
                Value = 100, VerticalAlignment = VerticalAlignment.Center, IsThumbToolTipEnabled = false };
            _zoomText = new TextBlock { Text = "100 %", Width = 44, TextAlignment = TextAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center };
            _zoomOut = IconButton("\uE71F", "Reducir el zoom");
            _zoomIn = IconButton("\uE8A3", "Aumentar el zoom");
            // The slider starts at its minimum and ValueChanged is not raised for that starting
            // value, so zoom-out has to begin disabled here.
            _zoomOut.IsEnabled = false;
            // The buttons clamp to the slider's range. From 400, zoom-in would ask for 425, so it
            // stays at 400.
            _zoomOut.Click += (_, _) => _zoom.Value = Math.Max(_zoom.Minimum, _zoom.Value - _zoom.StepFrequency);
            _zoomIn.Click += (_, _) => _zoom.Value = Math.Min(_zoom.Maximum, _zoom.Value + _zoom.StepFrequency);
            _zoom.ValueChanged += (_, e) =>
            {
                _panel.Zoom = e.NewValue / 100.0;
                _zoomText.Text = $"{(int)Math.Round(e.NewValue)} %";
                // The 0.1 margin keeps a value that lands a tiny bit off 100 or 400 from leaving a
                // button enabled at the limit.
                _zoomOut.IsEnabled = e.NewValue > _zoom.Minimum + 0.1;
                _zoomIn.IsEnabled = e.NewValue < _zoom.Maximum - 0.1;
            };

            var bar = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 6,
                HorizontalAlignment = HorizontalAlignment.Right,
                Padding = new Thickness(12, 6, 12, 6),
            };
            ToolTipService.SetToolTip(bar, "Zoom de esta pantalla (100 % = entera). " +
                "Ampliada, se recorre con las barras o Alt + rueda.");
            bar.Children.Add(_zoomOut);
            bar.Children.Add(_zoom);
            bar.Children.Add(_zoomIn);
            bar.Children.Add(_zoomText);

            var root = new Grid { Background = new SolidColorBrush(Colors.Black) };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var toolbar = new Border
            {
                Background = Application.Current.Resources.TryGetValue("LayerFillColorDefaultBrush", out var b) &&
                             b is Brush themed ? themed : new SolidColorBrush(Windows.UI.Color.FromArgb(255, 32, 32, 32)),
                Child = bar,
            };
            Grid.SetRow(toolbar, 0);
            Grid.SetRow(_panel.View, 1);
            root.Children.Add(toolbar);
            root.Children.Add(_panel.View);
            Content = root;

            // Shutdown removes these same three handlers, so the session stops calling into a
            // closed view.
            session.FrameReady += OnFrameReady;
            session.ExtraDisplaysChanged += OnExtraDisplaysChanged;
            session.Closed += OnSessionClosed;
        }

        public ViewerSession Session => _session;
        /// <summary>
        /// Display numbers start at zero, so display 0 is titled "Pantalla 1". The host name is
        /// used when there is one, otherwise the session title.
        /// </summary>
        public string TabTitle => $"{(string.IsNullOrEmpty(_session.HostName) ? _session.Title : _session.HostName)} — Pantalla {_display + 1}";
        public string TabGlyph => "\uE7F8";
        public Window? HostWindow { get; set; }
        public Action? Activate { get; set; }

        public event Action<ISessionTab>? CloseRequested;
        public event Action<ISessionTab>? TitleChanged;

        /// <summary>
        /// La ventana ha ganado o perdido el foco. Al perderlo se suelta el teclado del
        /// equipo controlado; al ganarlo, el foco pasa a la pantalla.
        /// </summary>
        public void OnHostActivated(bool active)
        {
            // Losing focus releases every held key so the controlled computer does not keep a key
            // down that this window will never see released.
            if (!active)
            {
                _session.ReleaseAll();
                return;
            }
            _panel.Focus();
        }

        /// <summary>
        /// La ventana se ve o deja de verse (oculta o minimizada). Si deja de verse, suelta
        /// el teclado; en ambos casos se lo comunica a la sesión.
        /// </summary>
        public void SetShown(bool shown)
        {
            if (!shown)
            {
                _session.ReleaseAll();
            }
            _session.SetWindowShown(this, shown);
        }

        /// <summary>
        /// La ventana se ha cerrado. Deja de escuchar a la sesión, se da por oculta, suelta
        /// el teclado y cierra la pantalla en la sesión; una segunda llamada no hace nada.
        /// </summary>
        public void Shutdown()
        {
            // The window's Closed event and a close request can both end up here. The flag makes
            // sure the session is told only once.
            if (_shutDown)
            {
                return;
            }
            _shutDown = true;
            // Handlers are removed first so that a session event raised during the calls below
            // cannot request a close of a view that is already shutting down.
            _session.FrameReady -= OnFrameReady;
            _session.ExtraDisplaysChanged -= OnExtraDisplaysChanged;
            _session.Closed -= OnSessionClosed;
            _session.SetWindowShown(this, false);
            _session.ReleaseAll();
            _session.CloseDisplayWindow(_display);
        }

        private static Button IconButton(string glifo, string texto)
        {
            var b = new Button { Content = new FontIcon { Glyph = glifo, FontSize = 14 },
                Padding = new Thickness(6) };
            if (Application.Current.Resources.TryGetValue("SubtleButtonStyle", out var style) &&
                style is Style s)
            {
                b.Style = s;
            }
            AutomationProperties.SetName(b, texto);
            ToolTipService.SetToolTip(b, texto);
            return b;
        }

        private void OnFrameReady(byte display)
        {
            // FrameReady is raised for every display of the session, so only frames for this
            // display are drawn.
            if (display == _display)
            {
                _panel.Render();
            }
        }

        private void OnExtraDisplaysChanged()
        {
            // When this display is no longer among the session's extra displays, the window asks
            // to close itself.
            if (!_session.ExtraDisplays.Contains(_display))
            {
                CloseRequested?.Invoke(this);
            }
        }

        private void OnSessionClosed(string reason) => CloseRequested?.Invoke(this);
    }

    /// <summary>
    /// Ventana suelta para una pantalla del equipo controlado, con el icono de la app y
    /// un tamaño por defecto y mínimo.
    /// </summary>
    public sealed class DisplayWindow : Window
    {
        private readonly DisplayView _view;

        public DisplayWindow(ViewerSession session, byte display)
        {
            // HostWindow is set before any handlers are attached, so the view already knows its
            // window.
            _view = new DisplayView(session, display) { HostWindow = this };
            _view.Activate = () =>
            {
                AppWindow.Show();
                Activate();
                AppWindow.MoveInZOrderAtTop();
            };

            Content = _view;
            // The title is computed only once, when the window is built.
            Title = "RemoteApp — " + _view.TabTitle;

            AppWindow.SetIcon("Assets/AppIcon.ico");
            WindowSizing.Apply(this, 1100, 700, 480, 300);

            _view.CloseRequested += _ => Close();

            Activated += (_, e) =>
                _view.OnHostActivated(e.WindowActivationState != WindowActivationState.Deactivated);

            // Oculta o minimizada, la ventana deja de contar como vista.
            AppWindow.Changed += (_, e) =>
            {
                // A presenter change covers minimize and restore; a visibility change covers hide
                // and show.
                if (e.DidPresenterChange || e.DidVisibilityChange)
                {
                    UpdateShown();
                }
            };

            // Closing the window, from the user or from CloseRequested, always runs Shutdown.
            Closed += (_, _) => _view.Shutdown();
            // The starting state is reported once, because AppWindow.Changed only fires on later
            // changes.
            UpdateShown();
        }

        private void UpdateShown()
        {
            // The window counts as seen only when it is visible and not minimized.
            bool mirando = !(AppWindow.Presenter is OverlappedPresenter p &&
                p.State == OverlappedPresenterState.Minimized) &&
                AppWindow.IsVisible;
            _view.SetShown(mirando);
        }
    }
}
