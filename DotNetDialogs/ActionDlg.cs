namespace DotNetDialogs
{
   /// <summary>
   /// Members take implicit values in declaration order starting at 0, so inserting or reordering
   /// one renumbers every later member; any caller passing these as plain ints would then select a
   /// different action.
   /// </summary>
   public enum ActionDlg
    {
        ProgressBar=0,      //[in] text
        SetProgress,      //[in] int
        LoginForm,			//[in] login string	, Return -1 cancel , 0 login ,1 Register(with given data)
        LoginFormFailed,
        TryLogin,
        RegistrationForm,   //[out] emails pwd promotions description title text    ,  Return -1 cancel , 0 login, 1 Register
        TryRegister,
        LicenseSummaryForm,	//[in] title title_edit  
        AddVoteForm,	//[in/out] .. , Return -1 cancel , 0 next, 1 back
        AddVoteOptions, //[in/out] .. , Return -1 cancel , 0 next, 1 back
        AddMessageForm,  //[in/out] .. , Return -1 cancel , 0 next, 1 back
        AddMessageOptions,  //[in/out] .. , Return -1 cancel , 0 next, 1 back
        SaveSettings,
        StopSession,    //[in] Return -1 cancel , 0 stop session
        StopSessionMsgBox,
        QuestionMsgBox,
        OKMessageMsgBox,
        SplitSessionForm,
        Split, //[in/out] voters/Contents 
        NoSplit, //[in/out] Contents, Return -1 cancel , 0 interrupt session ,1 Continue session
        ErrorUserFeedbackForm, //[in/out] Email, contact option and body ms
        ExperienceUserFeedbackForm, //[in/out] clarityLevel(int), informationLevel(int), lengthLevel(int), multimediaLevel(int), style([w,i,d], waterfall|iPhone|Benelux), Email
        StartSlideShowForm,  //[in/out] .. , Return -1 cancel , 0 next, 1 back
        StartSlideShow,
        FreeOrAdvancedForm,
        ClearResultsForm,
        OK,
        FreeSession,
        AdvancedSession,
        SelectLanguageForm,
        Navigation,
        UserData,
        Finished,
        Cancel,
        Error,
        Yes,
        No,
        EmailAlreadyInUse,
        ForgotPassword,
        RefreshSessionDetails,

        ResultStyleChangedForm,
        OnlyThis,
        AllInThis,
        All,
        EditPresentationForm,

        #region software update
        VersionUpdateBox,
        SoftwareUpdateForm,
        #endregion

        /// <summary>
        /// Being last, its value is one more than the member above, and members added after it
        /// leave its value unchanged.
        /// </summary>
        Unkwown,
    }
}
