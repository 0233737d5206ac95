/*
 * Brokers between a host program and a set of WPF dialogs, one dialog kind per ActionDlg value,
 * through a two-step protocol. InitDlg first looks up a PowerPoint window handle and builds the
 * requested dialog into its static slot, passing the caller's parameter array and that handle as
 * owner. A matching Show method then runs that instance, copies any results back through ref
 * arrays and returns the dialog's action code as an int, or Cancel when the slot was never filled.
 * All slots and the handle are static, so every SessionWizard instance shares them. The progress
 * bar instead uses separate show, set and stop calls.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace DotNetDialogs
{
    /// <summary>
    /// The fixed Guid attribute gives this class a stable identity for COM interop, so it must not
    /// change while callers are registered against it.
    /// </summary>
    [Guid("B95373EA-450D-4FAE-8D9E-24A040BB9F4A")]
    public class SessionWizard : ISessionWizard
    {
        #region static fields
        /// <summary>
        /// One static slot per dialog kind. Each InitDlg of that kind overwrites the slot with a
        /// new instance, and no Show method clears it, so the last created instance stays in place
        /// until the next InitDlg.
        /// </summary>
        static DotNetDialogs.LoginForm pLoginForm;
        static DotNetDialogs.RegistrationForm pRegistrationForm;
        static DotNetDialogs.LicenseSummaryForm pLicenseSummaryForm;
        static DotNetDialogs.AddVoteForm pAddVoteForm;
        static DotNetDialogs.AddVoteOptionsForm pAddVoteOptions;
        static DotNetDialogs.AddMessageForm pAddMessageForm;
        static DotNetDialogs.AddMessageOptionsForm pAddMessageOptionsForm;
        static DotNetDialogs.StopSessionMsgBox pStopSessionMsgBox;
        static DotNetDialogs.QuestionMsgBox pQuestionMsgBox;
        static DotNetDialogs.MessageOKForm pMessageOKForm;
        static DotNetDialogs.SelectLanguageForm pSelectLanguageForm;
        static DotNetDialogs.SplitSessionForm pSplitSessionMsgBox;
        static DotNetDialogs.ErrorUserFeedback pUserFeedBackForm;
        static DotNetDialogs.ExperienceUserFeedback pExperienceUserFeedback;
        static DotNetDialogs.StartSlideShowForm pStartSlideShowForm;
        static DotNetDialogs.FreeOrAdvanced pFreeOrAdvancedForm;
        static DotNetDialogs.ClearResultsForm pClearResultsForm;
        static DotNetDialogs.ResultStyleChangedForm pResultStyleChangedForm;
        static DotNetDialogs.EditPresentationForm pEditPresentationForm;
		static DotNetDialogs.VersionUpdateBox pVersionUpdateBox;
		static DotNetDialogs.UpdaterForm pUpdaterForm;
        static DotNetDialogs.ProgressBar pProgressBar;
        /// <summary>
        /// Refreshed on every InitDlg call. It stays IntPtr.Zero when GetHandle finds no matching
        /// window, and VersionUpdateBox then sets no owner.
        /// </summary>
        static IntPtr pPowerPointHandle = IntPtr.Zero;
        #endregion static fields

        #region helper functions
        /// <summary>
        /// Walks every running process and returns the main window handle of the first one whose
        /// main window title ends with "PowerPoint", compared case-insensitively. A title such as
        /// "Deck1 - PowerPoint" matches. The order of GetProcesses is not defined, so when several
        /// windows match, which one wins is arbitrary. When nothing matches, IntPtr.Zero is
        /// returned.
        /// </summary>
        IntPtr GetHandle()
        {
            IntPtr hwnd = IntPtr.Zero;

            Process[] p = System.Diagnostics.Process.GetProcesses();
            foreach (Process pId in p)
            {
                // Processes without a main window report an empty title, so EndsWith is false for
                // them and they are skipped.
                if( pId.MainWindowTitle.EndsWith("PowerPoint", StringComparison.InvariantCultureIgnoreCase))
                {
                    hwnd = pId.MainWindowHandle;
                    break;
                }
            }
            return hwnd;
        }
        #endregion helper functions

        #region ISessionWizard Members
        /// <summary>
        /// Casts uForm to ActionDlg and builds only the dialog for that value. Values that name
        /// actions rather than dialogs, and values with no case at all, leave every slot unchanged.
        /// The handle lookup at the top still runs for every call, even for those no-op values.
        /// </summary>
        public void InitDlg(int uForm, ref string[] parameters)
        {
            // get the powerpoint instance handle
            pPowerPointHandle = GetHandle();

            switch ((ActionDlg)uForm)
            {
                // LoginForm and LoginFormFailed build the same form with the same arguments, so
                // any difference between them has to come from the contents of parameters.
                case ActionDlg.LoginForm:
                    pLoginForm = new DotNetDialogs.LoginForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.LoginFormFailed:
                    pLoginForm = new DotNetDialogs.LoginForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.RegistrationForm:
                    pRegistrationForm = new DotNetDialogs.RegistrationForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.LicenseSummaryForm:
                    pLicenseSummaryForm = new DotNetDialogs.LicenseSummaryForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.AddVoteForm:
                    pAddVoteForm = new DotNetDialogs.AddVoteForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.AddVoteOptions:
                    pAddVoteOptions = new DotNetDialogs.AddVoteOptionsForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.AddMessageForm:
                    pAddMessageForm = new DotNetDialogs.AddMessageForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.AddMessageOptions:
                    pAddMessageOptionsForm = new DotNetDialogs.AddMessageOptionsForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.StopSessionMsgBox:
                    pStopSessionMsgBox = new DotNetDialogs.StopSessionMsgBox(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.QuestionMsgBox:
                    pQuestionMsgBox = new DotNetDialogs.QuestionMsgBox(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.OKMessageMsgBox:
                    pMessageOKForm = new DotNetDialogs.MessageOKForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.SelectLanguageForm:
                    pSelectLanguageForm = new DotNetDialogs.SelectLanguageForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.SplitSessionForm:
                    pSplitSessionMsgBox = new DotNetDialogs.SplitSessionForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.ErrorUserFeedbackForm:
                    pUserFeedBackForm = new DotNetDialogs.ErrorUserFeedback(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.ExperienceUserFeedbackForm:
                    pExperienceUserFeedback = new DotNetDialogs.ExperienceUserFeedback(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.ClearResultsForm:
                    pClearResultsForm = new DotNetDialogs.ClearResultsForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.StartSlideShowForm:
                    pStartSlideShowForm = new DotNetDialogs.StartSlideShowForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.FreeOrAdvancedForm:
                    pFreeOrAdvancedForm = new DotNetDialogs.FreeOrAdvanced(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.ResultStyleChangedForm:
                    pResultStyleChangedForm = new DotNetDialogs.ResultStyleChangedForm(ref parameters, pPowerPointHandle);
                    break;
                case ActionDlg.EditPresentationForm:
                    pEditPresentationForm = new DotNetDialogs.EditPresentationForm(ref parameters, pPowerPointHandle);
                    break;
				case ActionDlg.VersionUpdateBox:
					pVersionUpdateBox = new DotNetDialogs.VersionUpdateBox(ref parameters, pPowerPointHandle);
					break;
				case ActionDlg.SoftwareUpdateForm:
					// The updater form is the one dialog built without the host window handle.
					pUpdaterForm = new DotNetDialogs.UpdaterForm(ref parameters);
					break;
                case ActionDlg.ProgressBar:
                    // Only the first element reaches the progress bar. An empty array throws
                    // IndexOutOfRangeException here.
                    pProgressBar = new DotNetDialogs.ProgressBar(parameters[0]);
                    break;
                // From here down the codes are actions returned by dialogs. InitDlg accepts them
                // and does nothing.
                case ActionDlg.SetProgress:
                    break;
                case ActionDlg.TryLogin:
                    break;
                case ActionDlg.TryRegister:
                    break;
                case ActionDlg.SaveSettings:
                    break;
                case ActionDlg.StopSession:
                    break;
                case ActionDlg.Split:
                    break;
                case ActionDlg.NoSplit:
                    break;
                case ActionDlg.StartSlideShow:
                    break;
                case ActionDlg.OK:
                    break;
                case ActionDlg.FreeSession:
                    break;
                case ActionDlg.AdvancedSession:
                    break;
                case ActionDlg.OnlyThis:
                    break;
                case ActionDlg.AllInThis:
                    break;
                case ActionDlg.All:
                    break;

            }
        }

        /// <summary>
        /// Call the login box
        /// </summary>
        /// <param name="credentials">User credentials (email and passowrd)</param>
        /// <returns>The action from the log in box</returns>
        public int ShowLoginDlg(ref string[] credentials)
        {
            // Every Show method starts from Cancel, so calling it before the matching InitDlg
            // returns Cancel without showing anything.
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pLoginForm != null)
            {
                // credentials goes into ShowDlg, and GetCredentials then writes the entered values
                // back through the same ref array after ShowDlg returns. The caller therefore sees
                // the updated array.
                pLoginForm.ShowDlg(ref credentials);
                pLoginForm.GetCredentials(ref credentials);
                pRetActionCode = (int)pLoginForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the Registration box
        /// </summary>
        /// <param name="userData">User data</param>
        /// <returns>The action from the registration box</returns>
        public int ShowRegistrationDlg(ref string[] userData)
        {
            // Follows the same pattern as the login dialog: ShowDlg runs first, then GetData
            // copies the entered fields back into userData.
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pRegistrationForm != null)
            {
                pRegistrationForm.ShowDlg(ref userData);
                pRegistrationForm.GetData(ref userData);
                pRetActionCode = (int)pRegistrationForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the license summary box
        /// </summary>
        /// <param name="sessionData">session presentation options</param>
        /// <returns>The action from the license box</returns>
        public int ShowLicenseSummaryDlg(ref string[] sessionData)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pLicenseSummaryForm != null)
            {
                // The session data is pushed in before the dialog opens and is never read back, so
                // only the action code is returned to the caller.
                pLicenseSummaryForm.SetSessionData(ref sessionData);
                pLicenseSummaryForm.ShowDlg();
                pRetActionCode = (int)pLicenseSummaryForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the add vote form.
        /// </summary>
        /// <param name="answers">The vote answers</param>
        /// <param name="correctIndices">Specifies whether the displayed answer is the correct one.</param>
        /// <returns>The action from the vote form</returns>
        public int ShowAddVoteDlg(ref string[] answers, ref bool[] correctIndices, bool showonlycorrectanswers)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pAddVoteForm != null)
            {
                // Answers and correct-answer flags are loaded before showing and read back
                // afterwards, so both ref arrays may hold different content, or even different
                // arrays, on return.
                pAddVoteForm.SetAnswers(ref answers, ref correctIndices, showonlycorrectanswers);
                pAddVoteForm.ShowDlg(showonlycorrectanswers);
                pAddVoteForm.GetAnswers(ref answers, ref correctIndices);
                pRetActionCode = (int)pAddVoteForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the add vote options form.
        /// </summary>
        /// <param name="options">The vote options</param>
        /// <returns>The action from the vote options form</returns>
        public int ShowAddVoteOptionsDlg(ref string[] options, ref bool[] correctAnswers, bool showGobackBtn, string supportedLanguages)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pAddVoteOptions != null)
            {
                // The language list is loaded first, then the options. After the dialog closes
                // only options is written back; correctAnswers keeps whatever the caller passed.
                pAddVoteOptions.FeedLanguagesComboBox(supportedLanguages);
                pAddVoteOptions.SetOptions(ref options, ref correctAnswers);
                pAddVoteOptions.ShowDlg(showGobackBtn);
                pAddVoteOptions.GetOptions(ref options);
                pRetActionCode = (int)pAddVoteOptions.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the add message form.
        /// </summary>
        /// <param name="answers">The message answers</param>
        /// <param name="showonlycorrectanswers">show only correct answers</param>
        /// <returns>The action from the message form</returns>
        public int ShowAddMessageDlg(ref string[] answers, bool showonlycorrectanswers)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pAddMessageForm != null)
            {
                pAddMessageForm.SetAnswers(ref answers);
                pAddMessageForm.ShowDlg(showonlycorrectanswers);
                pAddMessageForm.GetAnswers(ref answers);
                pRetActionCode = (int)pAddMessageForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the add message options form.
        /// </summary>
        /// <param name="options">The message options</param>
        /// <param name="showGobackBtn">show goback  button option</param>
        /// <returns>The action from the message options form</returns>
        public int ShowAddMessageOptionsDlg(ref string[] options, bool showGobackBtn, string supportedLanguages)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pAddMessageOptionsForm != null)
            {
                // Same order as the vote options dialog: languages, options, show, then options
                // read back.
                pAddMessageOptionsForm.FeedLanguagesComboBox(supportedLanguages);
                pAddMessageOptionsForm.SetOptions(ref options);
                pAddMessageOptionsForm.ShowDlg(showGobackBtn);
                pAddMessageOptionsForm.GetOptions(ref options);
                pRetActionCode = (int)pAddMessageOptionsForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the stop session box.
        /// </summary>
        /// <returns>The action from the stop session box</returns>
        public int ShowStopSessionMsgBox()
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pStopSessionMsgBox != null)
            {
                // The stop-session box takes no input, so its result is only the action code.
                pStopSessionMsgBox.ShowDlg();
                pRetActionCode = (int)pStopSessionMsgBox.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the split session box.
        /// </summary>
        /// <returns>The action from the split session box</returns>
        public int ShowSplitSessionMsgBox()
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pSplitSessionMsgBox != null)
            {
                // Like the stop-session box, the split-session box returns only its action code.
                pSplitSessionMsgBox.ShowDlg();
                pRetActionCode = (int)pSplitSessionMsgBox.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Callthe question box.
        /// </summary>
        /// <param name="msg">The message</param>
        /// <returns>The action from the question box</returns>
        public int ShowQuestionMsgBox(ref string[] msg)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pQuestionMsgBox != null)
            {
                // msg supplies the question text to the dialog. The answer comes back as the
                // action code.
                pQuestionMsgBox.ShowDlg(ref msg);
                pRetActionCode = (int)pQuestionMsgBox.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the OK message box.
        /// </summary>
        /// <param name="msg">The message</param>
        /// <returns>The action from the ok message box</returns>
        public int ShowOKMsgBox(ref string[] msg)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pMessageOKForm != null)
            {
                pMessageOKForm.ShowDlg(ref msg);
                pRetActionCode = (int)pMessageOKForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call the language selection box box.
        /// </summary>
        /// <param name="supportedLanguages">The supported languages separated by ';'</param>
        /// <returns>The action from the Select language</returns>
        public int ShowSelectLanguageForm(string supportedLanguages)
        {
            // The return value here is the selected language index, not an ActionDlg code. The
            // Cancel code is returned only when the form was never created.
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pSelectLanguageForm != null)
            {
                // feed languages
                pSelectLanguageForm.FeedLanguagesComboBox(supportedLanguages);

                // show dialog
                pSelectLanguageForm.ShowDlg();

                // selected language index
                pRetActionCode = pSelectLanguageForm.SelectedLanguageIndex;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call user feedback form on error
        /// </summary>
        /// <param name="feedback">feedback</param>
        public int ShowUserFeedback(ref string[] feedback)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pUserFeedBackForm != null)
            {
                // Whatever ShowDlg does with the feedback array happens through the ref parameter.
                // The method itself returns just the action code.
                pUserFeedBackForm.ShowDlg(ref feedback);
                pRetActionCode = (int)pUserFeedBackForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call user feedback form on user experience
        /// </summary>
        /// <param name="feedback">feedback</param>
        public int ShowExperienceUserFeedback(ref string[] feedback)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pExperienceUserFeedback != null)
            {
                pExperienceUserFeedback.ShowDlg(ref feedback);
                pRetActionCode = (int)pExperienceUserFeedback.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call start SlideShowForm
        /// </summary>
        /// <param name="dontshowagain">Do not show again</param>
        public int ShowStartSlideShowForm(ref int[] dontshowagain)
        {
            // The action code is read before GetDontShowAgain fills the int array, and both values
            // are available to the caller on return.
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pStartSlideShowForm != null)
            {
                pStartSlideShowForm.ShowDlg();
                pRetActionCode = (int)pStartSlideShowForm.rActionCode;
                pStartSlideShowForm.GetDontShowAgain(ref dontshowagain);
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call start Free or Advanced form
        /// </summary>
        /// <param name="benefits">benefits</param>
        public int ShowFreeOrAdvancedForm(ref string[] benefits)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pFreeOrAdvancedForm != null)
            {
                // benefits is handed to ShowDlg, and the user's choice comes back as the action
                // code.
                pFreeOrAdvancedForm.ShowDlg(ref benefits);
                pRetActionCode = (int)pFreeOrAdvancedForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call result presentation style changed form
        /// </summary>
        public int ShowResultStyleChangedForm()
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pResultStyleChangedForm != null)
            {
                // A plain confirmation: ShowDlg followed by the action code.
                pResultStyleChangedForm.ShowDlg();
                pRetActionCode = (int)pResultStyleChangedForm.rActionCode;
            }
            return pRetActionCode;
        }

        /// <summary>
        /// Call clear all results form
        /// </summary>
        public int ShowClearResultsForm()
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pClearResultsForm != null)
            {
                // Another plain confirmation: ShowDlg followed by the action code.
                pClearResultsForm.ShowDlg();
                pRetActionCode = (int)pClearResultsForm.rActionCode;
            }
            return pRetActionCode;
        }

		/// <summary>
        /// Call edit presentation form
        /// </summary>
        /// <param name="supportedLanguages">the languages</param>
        /// <param name="options">the language used and the languages in the presentation</param>
        /// <returns>The selected language</returns>
        public int ShowEditPresentationForm(string supportedLanguages, ref string[] options)
        {
            // Returns a language index, as ShowSelectLanguageForm does. After that, GetOptions
            // writes the presentation settings back into options.
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pEditPresentationForm != null)
            {
                // feed languages
                pEditPresentationForm.FeedLanguagesComboBox(supportedLanguages);

                // show dialog
                pEditPresentationForm.ShowDlg();

                // selected language index
                pRetActionCode = pEditPresentationForm.SelectedLanguageIndex;

                // get options for presentation generator
                pEditPresentationForm.GetOptions(ref options);

            }
            return pRetActionCode;
        }

		/// <summary>
        /// Call add version Update box form
        /// </summary>
        /// <param name="msg">msg</param>
        /// <returns>The action from the version update box</returns>
        public int ShowVersionUpdateBox(ref string[] msg)
        {
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pVersionUpdateBox != null)
            {
                // show dialog
                pVersionUpdateBox.ShowDlg(ref msg);

                // chosen action
                pRetActionCode = (int)pVersionUpdateBox.rActionCode;
            }
            return pRetActionCode;
        }

		/// <summary>
        /// Call add software update form
        /// </summary>
        /// <returns>wether software is updated or not</returns>
        public int ShowSoftwareUpdateForm(ref string[] answers)
        {
            // Returns only the updater form's action code after ShowDlg returns.
            int pRetActionCode = (int)ActionDlg.Cancel;
            if (pUpdaterForm != null)
            {
                // show dialog
                pUpdaterForm.ShowDlg();
                // chosen action
                pRetActionCode = (int)pUpdaterForm.rActionCode;
            }
            return pRetActionCode;
        }

		/// <summary>
        /// Call Show Progress
        /// </summary>
        public void ShowProgressBar()
        {
            if (pProgressBar != null)
            {
                // Shows the bar built by InitDlg(ProgressBar). Nothing happens if InitDlg was not
                // called first.
                pProgressBar.ShowDlg();
            }
        }

		/// <summary>
        /// Call Stop ProgressBar
        /// </summary>
		public void StopProgressBar()
        {
			if (pProgressBar != null)
			{
				// Closes the current progress bar instance, but its slot keeps the reference.
				pProgressBar.Close();
			}
        }

        /// <summary>
        /// Call Set ProgressBar
        /// </summary>
        /// <param name="progress">percentage done</param>
        public void SetProgress(int progress)
        {
            if (pProgressBar != null)
            {
                // Each update stores the new value, hides the window and shows it again through
                // ShowDlg, so every call repeats the show step.
                pProgressBar.SetProgress(progress);
                pProgressBar.Hide();
                pProgressBar.ShowDlg();
            }
        }

        /// <summary>
        /// Set zorder for the dialog
        /// </summary>
        public void WindowZOrder()
        {
            // Only the add-vote dialog is refocused. Every other dialog is left as it is.
            if (pAddVoteForm != null)
            {
                pAddVoteForm.RestoreFocus();
            }
        }
        #endregion ISessionWizard Members
    }
}
