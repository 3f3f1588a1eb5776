/*
 * Shows a text or password entry for callers on other threads. It adds an input box, scaled to
 * zero size, to the host grid, focuses it, and mirrors the box's text into a field that Text,
 * IsActive, IsDone and WasCanceled read. All mutable state sits behind one lock. Every change to
 * UI elements is queued through Dispatcher.BeginInvoke, so the flags only change once the UI
 * thread runs the queued work. Show starts a session; Enter on a single-line box marks it done,
 * losing focus before that marks it canceled, and each path removes the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BridgeInterface;

namespace WinRTBridge
{
	internal sealed class WP8Keyboard : IWP8Keyboard
	{
		/// <summary>
		/// Guards text, inputBox and the three flags, which UI event handlers write and caller
		/// threads read.
		/// </summary>
		readonly object mutex = new object();
		readonly DrawingSurfaceBackgroundGrid control;
		string text = string.Empty;
		InputBoxWrapper inputBox;
		/// <summary>
		/// canceled is set only on a focus loss while done is still false, so it cannot flip to
		/// true after Enter.
		/// </summary>
		bool active, done, canceled;

		/// <summary>
		/// control is the grid that hosts the input box; a null grid throws at construction rather
		/// than later on the UI thread.
		/// </summary>
		public WP8Keyboard(DrawingSurfaceBackgroundGrid control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control", "UnityBridge.Control property is not initialized.");
			}
			this.control = control;
		}

		public string Text
		{
			get
			{
				lock (mutex)
				{
					return text;
				}
			}
			// Writes go through the box, so the box's change event updates text. inputBox is
			// checked again inside the callback because a focus loss or Hide may clear it before
			// the callback runs. With no box, text becomes empty and value is not kept.
			set
			{
				lock (mutex)
				{
					if (inputBox != null)
					{
						inputBox.Dispatcher.BeginInvoke(() =>
						{
							lock (mutex)
							{
								if (inputBox != null)
								{
									inputBox.Text = value;
								}
								else
								{
									text = string.Empty;
								}
							}
						});
					}
					else
					{
						text = string.Empty;
					}
				}
			}
		}

		public bool IsActive
		{
			get
			{
				lock (mutex)
				{
					return active;
				}
			}
		}

		public bool IsDone
		{
			get
			{
				lock (mutex)
				{
					return done;
				}
			}
		}

		public bool WasCanceled
		{
			get
			{
				lock (mutex)
				{
					return canceled;
				}
			}
		}

		public void Show(string text, WP8KeyboardType type, bool autocorrection, bool multiline, bool secure)
		{
			lock (mutex)
			{
				// Secure input, or null input, seeds an empty string. The lambda below reads the
				// parameter text, not this field.
				this.text = (!secure && (text != null) ? text : string.Empty);
			}
			// The flags are reset here rather than synchronously, so IsActive reads false until
			// the UI thread runs this callback.
			control.Dispatcher.BeginInvoke(() =>
			{
				lock (mutex)
				{
					active = true;
					done = false;
					canceled = false;

					if (secure)
					{
						inputBox = new PasswordBoxWrapper();
					}
					else
					{
						inputBox = new TextBoxWrapper(text, type, autocorrection, multiline);
					}

					inputBox.TextChanged += inputBox_TextChanged;
					inputBox.Control.LostFocus += Control_LostFocus;
					// Single-line boxes finish on Enter; multiline boxes accept returns instead.
					if (!multiline)
					{
						inputBox.Control.KeyUp += Control_KeyUp;
					}
					control.Children.Add(inputBox.Control);

					inputBox.Focus();
				}
			});
		}

		/// <summary>
		/// Removes the box but leaves active, done and canceled as they are.
		/// </summary>
		public void Hide()
		{
			lock (mutex)
			{
				if (inputBox != null)
				{
					inputBox.Dispatcher.BeginInvoke(() =>
					{
						lock (mutex)
						{
							if (inputBox != null)
							{
								control.Children.Remove(inputBox.Control);
								inputBox = null;
							}
						}
					});
				}
			}
		}

		void inputBox_TextChanged(object sender, string e)
		{
			lock (mutex)
			{
				text = e;
			}
		}

		/// <summary>
		/// sender is the box's control. A focus loss after Enter keeps canceled false, because done
		/// is already true.
		/// </summary>
		void Control_LostFocus(object sender, RoutedEventArgs e)
		{
			lock (mutex)
			{
				active = false;
				if (!done)
				{
					done = true;
					canceled = true;
				}
				control.Children.Remove((Control)sender);
				inputBox = null;
			}
		}

		void Control_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				lock (mutex)
				{
					done = true;
					control.Children.Remove(inputBox.Control);
					inputBox = null;
				}
			}
		}

		/// <summary>
		/// Common base for both box kinds: it hides the control at zero scale and raises
		/// TextChanged with the new string.
		/// </summary>
		abstract class InputBoxWrapper
		{
			/// <summary>
			/// One zero-scale transform is shared by every box, so each box renders at no size.
			/// </summary>
			static readonly Transform transform = new ScaleTransform() { ScaleX = 0.0, ScaleY = 0.0 };

			public abstract Control Control { get; }
			public abstract string Text { get; set; }

			EventHandler<string> textChanged;

			/// <summary>
			/// Adds and removes handlers with a compare-exchange loop: it combines with the current
			/// handler and retries if another thread swapped the field in the meantime.
			/// </summary>
			public event EventHandler<string> TextChanged
			{
				add
				{
					EventHandler<string> xchg, curr = textChanged;
					do
					{
						xchg = curr;
						EventHandler<string> value2 = (EventHandler<string>)Delegate.Combine(xchg, value);
						curr = System.Threading.Interlocked.CompareExchange(ref textChanged, value2, xchg);
					}
					while ((object)curr != (object)xchg);
				}
				remove
				{
					EventHandler<string> xchg, curr = textChanged;
					do
					{
						xchg = curr;
						EventHandler<string> value2 = (EventHandler<string>)Delegate.Remove(xchg, value);
						curr = System.Threading.Interlocked.CompareExchange(ref textChanged, value2, xchg);
					}
					while ((object)curr != (object)xchg);
				}
			}

			public Dispatcher Dispatcher
			{
				get { return Control.Dispatcher; }
			}

			public abstract void Focus();

			protected void Initialize()
			{
				Control.RenderTransform = transform;
			}

			/// <summary>
			/// Copies the handler first, so a concurrent remove cannot null it between the check
			/// and the call.
			/// </summary>
			protected void OnTextChanged(string text)
			{
				EventHandler<string> h = textChanged;
				if (h != null)
				{
					h(this, text);
				}
			}
		}

		sealed class TextBoxWrapper : InputBoxWrapper
		{
			readonly TextBox control;

			public override Control Control
			{
				get { return control; }
			}

			public override string Text
			{
				get { return control.Text; }
				set { control.Text = value; }
			}

			public TextBoxWrapper(string text, WP8KeyboardType type, bool autocorrection, bool multiline)
			{
				control = new TextBox();
				Initialize();

				control.Text = text;
				control.AcceptsReturn = multiline;
				control.TextWrapping = multiline ? TextWrapping.Wrap : TextWrapping.NoWrap;

				// Types without a case fall back to Text when autocorrection is on, or to Default
				// when it is off. autocorrection has no other effect.
				InputScopeNameValue nameValue;
				switch (type)
				{
				case WP8KeyboardType.NumbersAndPunctuation:
					nameValue = (InputScopeNameValue)57;
					break;

				case WP8KeyboardType.URL:
					nameValue = InputScopeNameValue.Url;
					break;

				case WP8KeyboardType.NumberPad:
					nameValue = InputScopeNameValue.Number;
					break;

				case WP8KeyboardType.PhonePad:
					nameValue = InputScopeNameValue.TelephoneNumber;
					break;

				case WP8KeyboardType.NamePhonePad:
					nameValue = InputScopeNameValue.NameOrPhoneNumber;
					break;

				case WP8KeyboardType.EmailAddress:
					nameValue = InputScopeNameValue.EmailNameOrAddress;
					break;

				default:
					nameValue = autocorrection ? InputScopeNameValue.Text : InputScopeNameValue.Default;
					break;
				}

				var inputScope = new InputScope();
				inputScope.Names.Add(new InputScopeName() { NameValue = nameValue });
				control.InputScope = inputScope;

				control.TextChanged += control_TextChanged;
			}

			public override void Focus()
			{
				control.Focus();
				// Puts the caret after any existing text.
				control.Select(control.Text.Length, 0);
			}

			void control_TextChanged(object sender, TextChangedEventArgs e)
			{
				OnTextChanged(((TextBox)sender).Text);
			}
		}

		/// <summary>
		/// Ignores the keyboard type, autocorrection and multiline settings, and starts empty.
		/// </summary>
		sealed class PasswordBoxWrapper : InputBoxWrapper
		{
			readonly PasswordBox control;

			public override Control Control
			{
				get { return control; }
			}

			public override string Text
			{
				get { return control.Password; }
				set { control.Password = value; }
			}

			public PasswordBoxWrapper()
			{
				control = new PasswordBox();
				Initialize();

				control.PasswordChanged += control_PasswordChanged;
			}

			public override void Focus()
			{
				control.Focus();
			}

			void control_PasswordChanged(object sender, RoutedEventArgs e)
			{
				OnTextChanged(((PasswordBox)sender).Password);
			}
		}
	}
}
