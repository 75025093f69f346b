using System.Collections.Generic;
using System.Linq;
using MvvmHelpers;

namespace MyCoffeeApp.Validators
{
    /// <summary>
    /// A bindable value with its rules. Validate fills Errors with the message of every rule that
    /// fails, in the order the rules were added, and sets IsValid. IsValid starts true, so no error
    /// shows before the first Validate.
    /// </summary>
    public class ValidatableObject<T> : ObservableObject
    {
        T value;
        bool isValid = true;
        List<string> errors = new List<string>();

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public T Value
        {
            get => value;
            set => SetProperty(ref this.value, value);
        }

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
            Errors = Validations.Where(rule => !rule.Check(Value)).Select(rule => rule.ValidationMessage).ToList();
            IsValid = !Errors.Any();
            return IsValid;
        }
    }
}
