// The start: runs the app on the phone stand-in, against the REST API stand-in, and prints the
// screen it shows.
Phone.PhoneHost.Launch();
Phone.PhoneHost.PrintScreen();
