# Run by the entity template's c:script tag: Columns holds the table's column names.
result = table + "(" + ", ".join(Columns) + ")"
