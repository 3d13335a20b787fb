/*
 * Declares the manager contract for numbering series, their formats and random series. A series
 * can be looked up by numeric id, by app key id, by app key unique id string, by installed app id
 * or by app provider unique id, often together with a series name. Some overloads return one
 * Series and others return a list. Calls with a nullable TransactionDate accept null for the date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Series.Infos;
using Ellano.Platform.Series.Requests;

namespace Ellano.Platform.Series.Managers;
public interface ISeriesManager : IManager
{
    /// <summary>
    /// Returns Option items scoped by both AppKeyId and InstalledAppId.
    /// </summary>
    Task<SelectResponse<List<Option>>> SeriesAutocompleteAsync(SelectRequest srequest, long AppKeyId, long InstalledAppId);

    Task<SelectResponse<Infos.Series>> GetActiveSeriesAsync(SelectRequest request, long InstalledAppId);

    Task<SelectResponse<List<Infos.Series>>> GetActiveSeriesListAsync(SelectRequest request, long AppKeyId, long InstalledAppId);

    Task<ActionResponse<Infos.Series>> CreateSeriesAsync(ActionRequest request, Requests.CreateSeries obj);

    Task<ActionResponse<Infos.Series>> UpdateSeriesAsync(ActionRequest request, Requests.UpdateSeries obj);

    Task<SelectResponse<Infos.Series>> GetSeriesAsync(SelectRequest selectReq, long SeriesId);

    Task<SelectResponse<List<Infos.Series>>> GetSeriesbyAppkeyAsync(SelectRequest request, long AppkeyId);

    /// <summary>
    /// The overload is chosen by argument types. For example, (request, 5, "A") binds here, while
    /// (request, "key", "A") binds to the string unique-id overload below.
    /// </summary>
    Task<SelectResponse<Infos.Series>> GetSeriesAsync(SelectRequest request, long AppkeyId, string SeriesName);

    Task<SelectResponse<Infos.Series>> GetSeriesAsync(SelectRequest request, string AppkeyUniqueId, string SeriesName);

    /// <summary>
    /// With no key this returns a list, as does the single-string overload below; the overloads
    /// that also take a name return one Series.
    /// </summary>
    Task<SelectResponse<List<Infos.Series>>> GetSeriesAsync(SelectRequest request);

    Task<SelectResponse<List<Infos.Series>>> GetSeriesAsync(SelectRequest request, string AppkeyUniqueId);

    Task<SelectResponse<Infos.Series>> GetSeriesByAppProviderAsync(SelectRequest request, string AppProviderUniqueId);

    Task<ActionResponse> DeleteSeriesAsync(ActionRequest request, long SeriesId);

    Task<SelectResponse<List<Infos.Series>>> GetSeriesByInstallAppIdAsync(SelectRequest request, long InstalledAppId);

    Task<SelectResponse<Infos.Series>> GetSeriesByInstallAppIdandAppKeyidAsync(SelectRequest request, long InstalledAppId, long AppKeyId);

    /// <summary>
    /// The order is installed app, app key, then name. Swapping the two longs still compiles but
    /// passes the wrong ids.
    /// </summary>
    Task<SelectResponse<Infos.Series>> GetSeriesAsync(SelectRequest request, long InstalledAppId, long AppKeyId, string seriesname);

    Task<SelectResponse<List<Infos.Series>>> GetSeriesListAsync(SelectRequest request, long AppKeyId, long InstalledAppId);

    /// <summary>
    /// Returns an Infos.GeneratedSeries, a separate type from Series.
    /// </summary>
    Task<ActionResponse<Infos.GeneratedSeries>> GenerateSeriesCodeAsync(ActionRequest arequest, Requests.GenerateSeries series);

    Task<SelectResponse<Infos.Series>> GetTempNextNumberAsync(SelectRequest srequest, long SeriesId, DateTime? TransactionDate);

    /// <summary>
    /// Takes the same SeriesId and nullable date as GetTempNextNumberAsync, but through an
    /// ActionRequest and an ActionResponse.
    /// </summary>
    Task<ActionResponse<Infos.Series>> ProcessSeriesCodeAsync(ActionRequest arequest, long SeriesId, DateTime? TransactionDate);

    Task<ActionResponse<Infos.RandomSeries>> SaveRandomSeriesAsync(ActionRequest request, Requests.RandomSeries obj);

    /// <summary>
    /// A numeric randomSeriesId yields a list; the overload below takes a string code and yields a
    /// single RandomSeries.
    /// </summary>
    Task<SelectResponse<List<Infos.RandomSeries>>> GetRandomSeriesAsync(SelectRequest request, long randomSeriesId);

    Task<SelectResponse<Infos.RandomSeries>> GetRandomSeriesAsync(SelectRequest request, string randomSeriesCode);

    Task<ActionResponse<Infos.SeriesFormat>> SaveSeriesFormatAsync(ActionRequest request, Requests.SeriesFormat obj);

    /// <summary>
    /// Takes the same Requests.SeriesFormat as SaveSeriesFormatAsync but returns an ActionResponse
    /// with no payload.
    /// </summary>
    Task<ActionResponse> UpdateSeriesFormatAsync(ActionRequest request, Requests.SeriesFormat obj);

    Task<SelectResponse<List<Infos.SeriesFormat>>> GetSeriesFormatsAsync(SelectRequest request, long SeriesId);

    Task<SelectResponse<Infos.SeriesFormat>> GetSeriesFormatAsync(SelectRequest request, long SeriesFormatId);

    Task<SelectResponse<Infos.SeriesFormat>> GetSeriesFormatAsync(SelectRequest request, long seriesId, DateTime? TransactionDate);

    Task<SelectResponse<Infos.SeriesFormat>> GetSeriesFormatBySeriesAndFormatAsync(SelectRequest request, long SeriesId, long SeriesFormatId);

    Task<SelectResponse<Infos.SeriesFormat>> GetSeriesFormatAsync(SelectRequest request, long SeriesId, string SeriesFormatName);

    /// <summary>
    /// Returns the Series rather than a format; Status is a RowStatus.
    /// </summary>
    Task<ActionResponse<Infos.Series>> ChangeSeriesFormatStatusAsync(ActionRequest request, long SeriesId, RowStatus Status);

    Task<SelectResponse<Infos.SeriesFormat>> GetCurrentFormatAsync(SelectRequest request, long SeriesId, DateTime? TransactionDate);

    Task<SelectResponse<List<Infos.SeriesFormat>>> GetSeriesFormatListAsync(SelectRequest request, long SeriesId);

    Task<SelectResponse<List<Infos.SeriesFormat>>> GetSeriesFormatsListAsync(SelectRequest request);
}
