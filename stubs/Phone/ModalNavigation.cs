// Stand-in for the phone's modal navigation: keeps the stack of modal pages and shows each page
// pushed. Pages inside the app navigate through their NavigationPage, not through here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Phone
{
    class ModalNavigation : INavigation
    {
        readonly List<Page> modalStack = new List<Page>();

        public IReadOnlyList<Page> ModalStack => modalStack;

        public IReadOnlyList<Page> NavigationStack => throw new NotSupportedException();

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        /// <summary>
        /// animated is ignored; a phone's navigation animates the push when it is true.
        /// </summary>
        public Task PushModalAsync(Page page, bool animated)
        {
            modalStack.Add(page);
            PhoneHost.Show(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            var page = modalStack[modalStack.Count - 1];
            modalStack.RemoveAt(modalStack.Count - 1);
            return Task.FromResult(page);
        }

        /// <summary>
        /// These page-stack members throw NotSupportedException; Xamarin.Forms' own navigation
        /// carries them out.
        /// </summary>
        public void InsertPageBefore(Page page, Page before) => throw new NotSupportedException();

        public Task<Page> PopAsync() => throw new NotSupportedException();

        public Task<Page> PopAsync(bool animated) => throw new NotSupportedException();

        public Task PopToRootAsync() => throw new NotSupportedException();

        public Task PopToRootAsync(bool animated) => throw new NotSupportedException();

        public Task PushAsync(Page page) => throw new NotSupportedException();

        public Task PushAsync(Page page, bool animated) => throw new NotSupportedException();

        public void RemovePage(Page page) => throw new NotSupportedException();
    }
}
