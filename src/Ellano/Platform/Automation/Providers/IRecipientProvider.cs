using System.Collections.Generic;
using System.Threading.Tasks;

using Ellano.Platform.Keys;

using Ellano.Platform.Data;
using Ellano.Platform.Communications.Requests;

namespace Ellano.Platform.Automation.Providers
{
    /// <summary>
    /// Implement this to define the parameters provided while configuring the provider through RuleWizard.
    /// </summary>
    public interface IRecipientProvider
    {
        /// <summary>
        /// This is the Recipient name that would display on the RuleWizard.
        /// </summary>
        string RecipientName { get; }

        /// <summary>
        /// This is the unique key which would identify the Recipient uniquely. If two Recipients uses the same system name, then one of them will be exchanged with the other to maintain uniqueness.
        /// </summary>
        UniqueKey SystemName { get; }

        /// <summary>
        /// This is the package for the Recipient which groups all the Recipients together in the rule wiazrd
        /// </summary>
        Package ClassPackage { get; }

        /// <summary>
        /// This is the report key to be used to serach for the user selectable Recipients.
        /// </summary>
        UniqueKey ReportUniqueKey { get; }

        /// <summary>
        /// Name of the column for which the recipient selction options are to be provided
        /// </summary>
        string ColumnName { get; }

        /// <summary>
        /// Display name of the column
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// This is the name of the id field of the selected user. This can be EllanoId the username or the userid. This is required to fetch the connected users to manage localized communcations.
        /// </summary>
        string IdColumn { get; }

        /// <summary>
        /// This is the value field of the selected user. This can be Mobile for sms providers or email for mail selction report retrieval.
        /// </summary>
        string ValueColumn { get; }

        /// <summary>
        /// Gets the list of receipients from the report for the selected recipients.
        /// </summary>
        /// <param name="srequest">Request object containing details of the requesting user.</param>
        /// <param name="Recipients">The selected recipients.</param>
        /// <returns>List of Recipients</returns>
        Task<List<Recipient>> GetReceipientsAsync(SelectRequest srequest, string[] Recipients);

        /// <summary>
        /// Exports the recipients for creating template for labels and emails.
        /// </summary>
        /// <param name="srequest">Request object containing details of the requesting user.</param>
        /// <param name="Recipients">The selected recipients.</param>
        /// <returns>List of Recipients</returns>
        Task<string> ExportReceipientsAsync(SelectRequest srequest, string Recipients);

        /// <summary>
        /// Imports the recipients for sending the messages.
        /// </summary>
        /// <param name="srequest">Request object containing details of the requesting user.</param>
        /// <param name="Recipients">The selected recipients.</param>
        /// <returns>List of Recipients</returns>
        Task<string> ImportReceipientsAsync(SelectRequest srequest, string Recipients);
    }
}
