using System;
using Xamarin.Forms;

namespace MyCoffeeApp.Helpers.Behaviours
{
    /// <summary>
    /// Marks its entry red while IsValid is false and gives the entry its own colour back once it
    /// is valid again. A behaviour does not inherit the entry's BindingContext, so it follows it
    /// here for the IsValid binding to resolve.
    /// </summary>
    public class EntryLineValidationBehaviour : Behavior<Entry>
    {
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(EntryLineValidationBehaviour), true, propertyChanged: OnIsValidChanged);

        Entry entry;
        Color validColor;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            entry = bindable;
            validColor = bindable.PlaceholderColor;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnEntryBindingContextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.BindingContextChanged -= OnEntryBindingContextChanged;
            entry = null;
            base.OnDetachingFrom(bindable);
        }

        void OnEntryBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = entry.BindingContext;
        }

        static void OnIsValidChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behaviour = (EntryLineValidationBehaviour)bindable;
            if (behaviour.entry != null)
                behaviour.entry.PlaceholderColor = (bool)newValue ? behaviour.validColor : Color.Red;
        }
    }
}
