/*
 * Tests the shared WPF view model base through a small Model, covering change notification, dirty
 * tracking and validation errors from data annotations plus a custom hook. Name validates on every
 * set, while Note only notifies, so the custom Note error appears only after Validate calls
 * ValidateModel.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using BrareTra.Common.WPF;
using Xunit;

namespace BrareTra.RALNOTEC.BootstrapUI.Tests
{
    public class CommonWpfTests
    {
        class Model : BaseViewModel
        {
            string _name;
            string _note;

            [Required(ErrorMessage = "Name is required")]
            public string Name
            {
                get { return _name; }
                // SetValidateModelProperty validates on each set, which is how the Required error
                // appears and clears without an explicit Validate.
                set { SetValidateModelProperty(ref _name, value); }
            }

            public string Note
            {
                get { return _note; }
                set { ChangeNotifyProperty(ref _note, value); }
            }

            public bool NoteTooLong;

            public void Validate()
            {
                ValidateModel();
            }

            /// <summary>
            /// Adds to the errors found from annotations; it takes part only in a full
            /// ValidateModel pass.
            /// </summary>
            protected override void ValidatePropertiesCustom()
            {
                if (NoteTooLong)
                {
                    AddValidationError("Note", "Note is too long");
                }
            }
        }

        [Fact]
        public void ChangesMarkDirtyButEqualValuesAndNotifyPropertyDoNot()
        {
            var model = new Model();
            var raised = new List<string>();
            model.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            // A notification raised by hand does not mark the model dirty.
            model.NotifyProperty("Note");
            Assert.False(model.IsDirty);

            model.Note = "first";
            Assert.True(model.IsDirty);
            Assert.Equal(new[] { "Note", "Note", "IsDirty" }, raised);

            model.ClearDirty();
            Assert.False(model.IsDirty);
            raised.Clear();
            // Setting an equal value raises nothing and leaves the cleared flag false.
            model.Note = "first";
            Assert.False(model.IsDirty);
            Assert.Empty(raised);
        }

        [Fact]
        public void ValidationSetsAndClearsErrors()
        {
            var model = new Model();
            var changed = new List<string>();
            model.ErrorsChanged += (s, e) => changed.Add(e.PropertyName);

            model.Name = "";
            Assert.True(model.HasErrors);
            Assert.Equal(new[] { "Name is required" }, model.GetErrors("Name").Cast<string>());
            Assert.Equal(new[] { "Name" }, changed);

            model.Name = "Ada";
            Assert.False(model.HasErrors);
            // Once a property is valid, GetErrors gives null for it rather than an empty sequence.
            Assert.Null(model.GetErrors("Name"));
            Assert.Empty(model.CurrentErrors);

            model.NoteTooLong = true;
            model.Validate();
            Assert.True(model.HasErrors);
            Assert.Equal(new[] { "Note is too long" }, model.CurrentErrors);

            model.NoteTooLong = false;
            // Clearing the flag and nulling Name before one pass replaces the Note error with the
            // Name error, so CurrentErrors reflects only the latest pass.
            model.Name = null;
            model.Validate();
            Assert.Null(model.GetErrors("Note"));
            Assert.Equal(new[] { "Name is required" }, model.CurrentErrors);
        }
    }
}
