/*
 * Builders for schema statements. Create and Alter gather SqlColumn entries through typed column
 * methods that return the builder, so calls chain, and every entry is stamped with the builder's
 * table name; Copy gathers target columns and a source file path. None of them writes SQL:
 * ToString passes the builder to an ISqlDialect, and the getters expose the gathered state. The
 * parameterless ToString uses SqlDialect.Default(). Columns keep the order they were added in, and
 * nothing checks for duplicate names.
 */
using System.Collections.Generic;
using System.Linq;
using Ellano.Data.Enums;

namespace Ellano.Data.Sql
{
    /// <summary>
    /// create table with typed columns, a primary key and an optional list partition column.
    /// </summary>
    public class Create : IDdlQuery
    {
        /// <summary>
        /// May be null when the parameterless constructor is used; every column then carries a null
        /// TableName.
        /// </summary>
        private readonly string _table;
        private readonly string _pk;
        /// <summary>
        /// Only reported through GetIsIdentity; the column methods do not read it.
        /// </summary>
        private readonly bool _isIdentity;
        private readonly string _partitionColumn;
        private readonly List<SqlColumn> _columns = new List<SqlColumn>();

        public Create() : this(null)
        {
        }

        /// <summary>
        /// Everything but the table name is optional; pk names the key column, which GetColumns
        /// supplies if it is never added.
        /// </summary>
        public Create(string table, string pk = null, bool isIdentity = false, string partitionColumn = null)
        {
            _table = table;
            _pk = pk;
            _isIdentity = isIdentity;
            _partitionColumn = partitionColumn;
        }

        /// <summary>
        /// Each foreignKeys entry becomes a ForeignKeyInfo whose With is the key wrapped as an
        /// identifier and whose Column is the value; a null map adds none. This is the one column
        /// method that leaves Length unset.
        /// </summary>
        public Create LargeNumberColumn(string name, bool allowNull, object defaultValue = null, Dictionary<string, string> foreignKeys = null)
        {
            var column = Add(name, DataType.BigInt, allowNull, defaultValue);
            if (foreignKeys != null)
                column.foreignkeys.AddRange(foreignKeys.Select(fk => new ForeignKeyInfo { With = new SqlIdentifier(fk.Key), Column = fk.Value }));
            return this;
        }

        public Create NumberColumn(string name, bool allowNull, object defaultValue = null) => With(name, DataType.Int, allowNull, defaultValue);

        /// <summary>
        /// Length defaults to 256 here, while TextColumn defaults to 0.
        /// </summary>
        public Create StringColumn(string name, bool allowNull, int length = 256, object defaultValue = null) => With(name, DataType.NVarchar, allowNull, defaultValue, length);

        public Create TextColumn(string name, bool allowNull, int length = 0, object defaultValue = null) => With(name, DataType.Text, allowNull, defaultValue, length);

        public Create DecimalColumn(string name, bool allowNull, int precision = 0, int scale = 0, object defaultValue = null) => With(name, DataType.Decimal, allowNull, defaultValue);

        public Create DateTimeColumn(string name, bool allowNull, string defaultValue) => With(name, DataType.DateTime, allowNull, defaultValue);

        public Create DateColumn(string name, bool allowNull, string defaultValue) => With(name, DataType.Date, allowNull, defaultValue);

        public Create ByteColumn(string name, bool allowNull, object defaultValue = null) => With(name, DataType.Blob, allowNull, defaultValue);

        public Create BooleanColumn(string name, bool allowNull, object defaultValue = null) => With(name, DataType.Bool, allowNull, defaultValue);

        /// <summary>
        /// Shared by the typed methods: adds the column, then sets its Length, 0 unless given.
        /// </summary>
        private Create With(string name, DataType type, bool allowNull, object defaultValue, int length = 0)
        {
            Add(name, type, allowNull, defaultValue).Length = length;
            return this;
        }

        /// <summary>
        /// Appends without checking for an existing name, so adding one twice yields two entries.
        /// </summary>
        private SqlColumn Add(string name, DataType type, bool allowNull, object defaultValue)
        {
            var column = new SqlColumn { Name = name, DataType = type, AllowNull = allowNull, DefaultValue = defaultValue, TableName = _table };
            _columns.Add(column);
            return column;
        }

        /// <summary>
        /// The key named at construction, else the first column.
        /// </summary>
        public string GetPrimaryKey() => _pk ?? _columns.FirstOrDefault()?.Name;

        public bool GetIsIdentity() => _isIdentity;

        /// <summary>
        /// The columns in the order added; a key column that was never added comes last as bigint.
        /// </summary>
        public List<SqlColumn> GetColumns()
        {
            // The key is matched by exact, case-sensitive name. With no key, or a key among the
            // columns, the builder's own list is returned, so changes to it change the builder;
            // otherwise a new list is built on each call. E.g. Create("Orders", "Id") with only
            // StringColumn("Name") gives Name, then Id as BigInt.
            if (_pk == null || _columns.Any(c => c.Name == _pk)) return _columns;
            return _columns.Append(new SqlColumn { Name = _pk, DataType = DataType.BigInt, TableName = _table }).ToList();
        }

        public string GetPartitionColumn() => _partitionColumn;

        public string GetTableName() => _table;

        public override string ToString() => ToString(SqlDialect.Default());

        public string ToString(ISqlDialect dialect) => dialect.ToString(this);
    }

    /// <summary>
    /// alter table: rename it (when the new name differs) and add, rename, retype or constrain
    /// columns.
    /// </summary>
    public class Alter : IDdlQuery
    {
        /// <summary>
        /// The name the table should end up with; _currentTable is the name it has now, and the
        /// constructor takes them in that order.
        /// </summary>
        private readonly string _table;
        private readonly string _currentTable;
        private readonly List<SqlColumn> _columns = new List<SqlColumn>();

        public Alter(string newTableName, string currentTableName)
        {
            _table = newTableName;
            _currentTable = currentTableName;
        }

        /// <summary>
        /// Foreign keys go on the last entry, which is the column Add just appended; each map entry
        /// becomes a ForeignKeyInfo as in Create.
        /// </summary>
        public Alter LargeNumberColumn(string name, bool allowNull, object defaultValue, Dictionary<string, string> foreignKeys, ModifyType modifyType, string reName = null, bool unique = false)
        {
            Add(name, DataType.BigInt, allowNull, defaultValue, 0, modifyType, reName, unique);
            if (foreignKeys != null)
                _columns[_columns.Count - 1].foreignkeys.AddRange(foreignKeys.Select(fk => new ForeignKeyInfo { With = new SqlIdentifier(fk.Key), Column = fk.Value }));
            return this;
        }

        public Alter NumberColumn(string name, bool allowNull, object defaultValue, Dictionary<string, string> foreignKeys, ModifyType modifyType, string reName = null, bool unique = false)
            => Add(name, DataType.Int, allowNull, defaultValue, 0, modifyType, reName, unique);

        public Alter StringColumn(string name, bool allowNull, int length, object defaultValue, object foreignKeys, ModifyType modifyType, string reName = null, bool unique = false)
            => Add(name, DataType.NVarchar, allowNull, defaultValue, length, modifyType, reName, unique);

        public Alter TextColumn(string name, bool allowNull, int length, object defaultValue, object foreignKeys, ModifyType modifyType, string reName = null, bool unique = false)
            => Add(name, DataType.Text, allowNull, defaultValue, length, modifyType, reName, unique);

        public Alter DecimalColumn(string name, bool allowNull, int precision, int scale, object defaultValue, ModifyType modifyType, string reName = null, bool unique = false)
            => Add(name, DataType.Decimal, allowNull, defaultValue, 0, modifyType, reName, unique);

        public Alter DateTimeColumn(string name, bool allowNull, string defaultValue, ModifyType modifyType, string reName = null, bool unique = false)
            => Add(name, DataType.DateTime, allowNull, defaultValue, 0, modifyType, reName, unique);

        public Alter DateColumn(string name, bool allowNull, string defaultValue, ModifyType modifyType, string reName = null, bool unique = false)
            => Add(name, DataType.Date, allowNull, defaultValue, 0, modifyType, reName, unique);

        /// <summary>
        /// Has no default-value parameter and always passes null.
        /// </summary>
        public Alter ByteColumn(string name, bool allowNull, int length, ModifyType modifyType, string reName = null, bool unique = false)
            => Add(name, DataType.Blob, allowNull, null, length, modifyType, reName, unique);

        public Alter BooleanColumn(string name, bool allowNull, object defaultValue, ModifyType modifyType, string reName = null, bool unique = false)
            => Add(name, DataType.Bool, allowNull, defaultValue, 0, modifyType, reName, unique);

        /// <summary>
        /// AppendIfNotExists mirrors modifyType, true only for ModifyType.AddIfNotExists, so the
        /// two fields never disagree.
        /// </summary>
        private Alter Add(string name, DataType type, bool allowNull, object defaultValue, int length, ModifyType modifyType, string reName, bool unique)
        {
            var column = new SqlColumn
            {
                Name = name, DataType = type, AllowNull = allowNull, DefaultValue = defaultValue, Length = length,
                ModifyType = modifyType, AppendIfNotExists = modifyType == ModifyType.AddIfNotExists, ReName = reName, Unique = unique, TableName = _table
            };
            _columns.Add(column);
            return this;
        }

        public string GetTableName() => _table;

        public string GetRenameTable() => _currentTable;

        /// <summary>
        /// Returns the builder's own list, so changes to it change the builder.
        /// </summary>
        public List<SqlColumn> GetColumns() => _columns;

        public override string ToString() => ToString(SqlDialect.Default());

        public string ToString(ISqlDialect dialect) => dialect.ToString(this);
    }

    /// <summary>
    /// copy table (columns) from a file the database server reads.
    /// </summary>
    public class Copy : IDdlQuery
    {
        private readonly string _table;
        private readonly List<ISqlInstruction> _columns = new List<ISqlInstruction>();
        /// <summary>
        /// Stays null until FilePath is called.
        /// </summary>
        private string _filePath;

        /// <summary>
        /// The table is the only required input; columns and file path are set afterwards through
        /// the chaining methods.
        /// </summary>
        public Copy(string table)
        {
            _table = table;
        }

        /// <summary>
        /// Each call appends, so columns from repeated calls accumulate in order; each name is
        /// wrapped as a SqlIdentifier, and no arguments adds none.
        /// </summary>
        public Copy Columns(params string[] columns)
        {
            _columns.AddRange(columns.Select(c => new SqlIdentifier(c)));
            return this;
        }

        /// <summary>
        /// A later call replaces the earlier path.
        /// </summary>
        public Copy FilePath(string filePath)
        {
            _filePath = filePath;
            return this;
        }

        public string GetTableName() => _table;

        public List<ISqlInstruction> GetSelectedColumns() => _columns;

        public string GetFilePath() => _filePath;

        /// <summary>
        /// No delimiter is set, so the file's format default applies.
        /// </summary>
        public string GetDelimiter() => null;

        public override string ToString() => ToString(SqlDialect.Default());

        public string ToString(ISqlDialect dialect) => dialect.ToString(this);
    }
}
