using System.Collections.Generic;
using System.Linq;
using MvvmHelpers;

namespace MyCoffeeApp.Validators
{
    /// <summary>
    /// Two values checked together, such as a password and its confirmation. Validate checks each
    /// item with its own rules, then, when both pass, the pair rules; a failing pair rule is shown
    /// on Item2, the field the user typed last.
    /// </summary>
    public class ValidatablePair<T> : ObservableObject
    {
        bool isValid = true;
        List<string> errors = new List<string>();

        public List<IValidationRule<ValidatablePair<T>>> Validations { get; } = new List<IValidationRule<ValidatablePair<T>>>();

        public ValidatableObject<T> Item1 { get; set; } = new ValidatableObject<T>();

        public ValidatableObject<T> Item2 { get; set; } = new ValidatableObject<T>();

        public bool IsValid
        {
            get => isValid;
            set => SetProperty(ref isValid, value);
        }

        public List<string> Errors
        {
            get => errors;
            set => SetProperty(ref errors, value);
        }

        public bool Validate()
        {
            // Both items are validated, so each shows its own messages.
            var item1IsValid = Item1.Validate();
            var item2IsValid = Item2.Validate();
            if (item1IsValid && item2IsValid)
            {
                Errors = Validations.Where(rule => !rule.Check(this)).Select(rule => rule.ValidationMessage).ToList();
                Item2.Errors = Errors;
                Item2.IsValid = !Errors.Any();
            }
            IsValid = item1IsValid && Item2.IsValid;
            return IsValid;
        }
    }
}
