/*
 * Example host for AxSelectIt: five number fields and Authorize, Start and Stop with the IsRunning
 * state, a text box to select in, and a list with one line for each OnSelected event.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Example {

    public class ExampleForm : Form {

        /// <summary>
        /// The wrapper is added to the panel so it gets a handle; until it has one, its methods
        /// have no control to call.
        /// </summary>
        private readonly AxSELECTITLib.AxSelectIt selectIt = new AxSELECTITLib.AxSelectIt();

        /// <summary>
        /// Enumerable.Range(1, 5) pre-fills the fields with 1 to 5, and their order is the order of
        /// Authorize's arguments.
        /// </summary>
        private readonly TextBox[] numbers = Enumerable.Range(1, 5).Select(n => new TextBox { Text = n.ToString(), Width = 50 }).ToArray();

        private readonly Label status = new Label { AutoSize = true };

        private readonly ListBox selections = new ListBox { Width = 460, Height = 120 };

        public ExampleForm() {
            this.Text = "SelectIt example";
            this.Width = 500;
            this.Height = 420;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(this.numbers);
            panel.Controls.Add(this.NewButton("Authorize", this.OnAuthorize));
            panel.Controls.Add(this.NewButton("Start", () => this.ShowResult("StartSelect", this.selectIt.StartSelect())));
            panel.Controls.Add(this.NewButton("Stop", () => this.ShowResult("StopSelect", this.selectIt.StopSelect())));
            // A small fixed size, because the panel does not stretch the wrapper to fit its
            // content.
            this.selectIt.Size = new System.Drawing.Size(20, 20);
            panel.Controls.Add(this.selectIt);
            panel.Controls.Add(this.status);
            // The flow break after the status label moves the large text box onto a new row.
            panel.SetFlowBreak(this.status, true);
            // The five number fields are TextBoxes too, so once selecting starts, selected text in
            // them also adds a line.
            panel.Controls.Add(new TextBox {
                Multiline = true, Width = 460, Height = 150,
                Text = "Start selecting, then select some of this text with the mouse.\r\nEach selection adds a line to the list below.",
            });
            panel.Controls.Add(this.selections);
            this.Controls.Add(panel);
            // Each line shows the text and the screen position, for example "some (812, 430)".
            this.selectIt.OnSelected += (sender, e) => this.selections.Items.Add(e.sText + " (" + e.iPosX + ", " + e.iPosY + ")");
        }

        /// <summary>
        /// Wraps an Action so each click handler can ignore the sender and event arguments.
        /// </summary>
        private Button NewButton(string text, Action click) {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (sender, e) => click();
            return button;
        }

        private void OnAuthorize() {
            int[] values = new int[this.numbers.Length];
            for (int i = 0; i < values.Length; i++) {
                // Stops at the first field that does not parse; "x" in the third field shows
                // "Number 3 is not a whole number." and Authorize is not called.
                if (!int.TryParse(this.numbers[i].Text, out values[i])) {
                    this.status.Text = "Number " + (i + 1) + " is not a whole number.";
                    return;
                }
            }
            this.ShowResult("Authorize", this.selectIt.Authorize(values[0], values[1], values[2], values[3], values[4]));
        }

        private void ShowResult(string call, int result) {
            // IsRunning is read after the call, so the status shows the state the call left
            // behind.
            this.status.Text = call + " returned " + result + "; IsRunning: " + this.selectIt.IsRunning();
        }

        /// <summary>
        /// Windows Forms and ActiveX hosting need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main() {
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }
    }
}
