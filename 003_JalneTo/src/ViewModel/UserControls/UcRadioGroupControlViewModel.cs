namespace JalneTo.ViewModel.UserControls
{
    //Xaml View model class for radio group user control
    public class UcRadioGroupControlViewModel : BaseViewModel
    {
    }
}
